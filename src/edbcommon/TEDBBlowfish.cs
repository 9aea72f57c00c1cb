/*
 * Implements a keyed 64-bit block cipher with the Blowfish structure (18 round subkeys, four
 * 256-entry lookup tables, 16 rounds) and runs it in cipher-block chaining mode over 8-byte
 * blocks. Init must be called first. It sizes the key tables and chaining buffers, loads the
 * default tables of the edbcommon unit, mixes in the key, and then rewrites every table entry by
 * repeatedly encrypting a chained work block with the tables as they stand. Encrypt and Decrypt
 * then transform one block in place at a caller-given offset through EncryptECB or DecryptECB and
 * XorBlock, updating the shared FLastBlock, so blocks must be passed in stream order. Reset
 * rewinds the chain to the IV given to Init, and the nested class and trailing members supply
 * Delphi-style class-reference and TObject behaviour.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Borland.Delphi;
using Borland.Delphi.System;
namespace edbcommon
{
    [TUnitName("edbcommon")]
    public class TEDBBlowfish
    {
        /// <summary>
        /// Copy of the IV, exactly 8 bytes after Init; Reset copies it back into FLastBlock to
        /// restart the chain.
        /// </summary>
        internal byte[] FInitBlock;
        
        /// <summary>
        /// Chaining value: the IV right after Init or Reset, then the most recent ciphertext block.
        /// Encrypt and Decrypt both read and overwrite it, so interleaving the two on one instance
        /// mixes their chains.
        /// </summary>
        internal byte[] FLastBlock;
        
        /// <summary>
        /// 18 round subkeys, each a 32-bit value held in a long; the round code keeps only the low
        /// 32 bits through uint casts.
        /// </summary>
        internal long[] FPBox;
        
        /// <summary>
        /// Four lookup tables of 256 entries, each indexed by one byte of a 32-bit half; like FPBox
        /// they hold 32-bit values in long slots.
        /// </summary>
        internal long[][] FSBox;

        [CLSCompliant(false)]
        [ComVisible(false)]
        public class TEDBBlowfishClass : TClass
        {
            /// <summary>
            /// Shared class-reference object, created once by the static constructor below.
            /// </summary>
            public static TEDBBlowfish.TEDBBlowfishClass Instance;

            /// <summary>
            /// Returns a new cipher with no key set; Init must still run before it can transform
            /// data.
            /// </summary>
            public virtual object CreateInstance()
            {
                object Result = new TEDBBlowfish();

                return Result;
            }

            public TEDBBlowfishClass() : base()
            {
                // Binds this class reference to the TEDBBlowfish type so the runtime helpers
                // resolve instances of that type.
                this.FInstanceTypeHandle = typeof(TEDBBlowfish).TypeHandle;
            }
            static TEDBBlowfishClass()
            {
                Instance = new TEDBBlowfish.TEDBBlowfishClass();
                // Forces TEDBBlowfish's static constructor, and through it the edbcommon unit's,
                // to run before the class reference is used.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBBlowfish).TypeHandle);
            }
        }

        static TEDBBlowfish()
        {
            // Runs the edbcommon unit type's static initialization before this class is first
            // used; Init reads its DefaultPBox and DefaultSBox and calls its byte helpers.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommon.Units.edbcommon).TypeHandle);
        }

        /// <summary>
        /// XORs the 8 bytes starting at Offset with the first 8 bytes of MaskBlock, in place. Block
        /// needs at least Offset + 8 bytes and MaskBlock at least 8; the do-while runs exactly 8
        /// times, and a byte XOR is always 0..255, so Convert.ToByte cannot overflow.
        /// </summary>
        internal void XorBlock(ref byte[] Block, int Offset, [In()] byte[] MaskBlock)
        {
            int Counter = 0;
            do
            {
                Block[Offset + Counter] = Convert.ToByte(Block[Offset + Counter] ^ MaskBlock[Counter]);
                Counter++;
            } while(!(Counter == 8));
        }

        /// <summary>
        /// Encrypts the 8-byte block at Offset in place with 16 unrolled Feistel rounds. Each round
        /// computes F = ((S0[a] + S1[b]) ^ S2[c]) + S3[d] from the four bytes of one half, a being
        /// the high byte, and XORs F and the next subkey into the other half. The sums run in
        /// 64-bit long, but only the low 32 bits survive the uint cast, and those match 32-bit
        /// wraparound addition.
        /// </summary>
        internal void EncryptECB(ref byte[] Block, int Offset)
        {
            long v1 = 0;
            uint Left = 0;
            uint Right = 0;
            Left = BitConverter.ToUInt32(Block, Offset);
            Right = BitConverter.ToUInt32(Block, Offset + 4);
            // BitConverter reads in host byte order; this byte reversal makes each half a
            // big-endian word on a little-endian host, e.g. bytes 01 02 03 04 read as 0x04030201
            // become 0x01020304.
            Left = Convert.ToUInt32(Left >> 24 | Left >> 8 & 65280 | Left << 8 & 16711680 | Left << 24);
            Right = Convert.ToUInt32(Right >> 24 | Right >> 8 & 65280 | Right << 8 & 16711680 | Right << 24);
            // Subkey 0 is applied to the left half before the first round; each round below folds
            // its subkey into the same XOR as F.
            Left = Left ^ (uint)FPBox[0];
            v1 = Convert.ToInt64(Convert.ToUInt64(Right));
            v1 = v1 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[1];
            Right = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Left));
            v1 = v1 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[2];
            Left = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Right));
            v1 = v1 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[3];
            Right = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Left));
            v1 = v1 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[4];
            Left = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Right));
            v1 = v1 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[5];
            Right = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Left));
            v1 = v1 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[6];
            Left = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Right));
            v1 = v1 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[7];
            Right = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Left));
            v1 = v1 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[8];
            Left = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Right));
            v1 = v1 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[9];
            Right = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Left));
            v1 = v1 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[10];
            Left = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Right));
            v1 = v1 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[11];
            Right = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Left));
            v1 = v1 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[12];
            Left = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Right));
            v1 = v1 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[13];
            Right = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Left));
            v1 = v1 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[14];
            Left = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Right));
            v1 = v1 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[15];
            Right = (uint)v1;
            v1 = Convert.ToInt64(Convert.ToUInt64(Left));
            v1 = v1 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[16];
            Left = (uint)v1;
            // After round 16 the last subkey goes into the right half, and the halves are written
            // back swapped: Right into the first word, Left into the second.
            Right = Right ^ (uint)FPBox[17];
            // Reverse the bytes again so each half is stored big-endian, matching how it was read.
            Left = Convert.ToUInt32(Convert.ToUInt32(Left) >> 24 | Convert.ToUInt32(Left) >> 8 & 65280 | Convert.ToUInt32(Left) << 8 & 16711680 | Convert.ToUInt32(Left) << 24);
            Right = Convert.ToUInt32(Right >> 24 | Right >> 8 & 65280 | Right << 8 & 16711680 | Right << 24);
            Array.Copy(BitConverter.GetBytes(Right), 0, Block, Offset, 4);
            Array.Copy(BitConverter.GetBytes(Convert.ToUInt32(Left)), 0, Block, Offset + 4, 4);
        }

        /// <summary>
        /// Inverts EncryptECB on the block at Offset: the same round function and byte handling,
        /// with the subkeys used in reverse order from 17 down to 0. It needs the same FPBox and
        /// FSBox state that encrypted the block.
        /// </summary>
        internal void DecryptECB(ref byte[] Block, int Offset)
        {
            long v2 = 0;
            uint Left = 0;
            uint Right = 0;
            Left = BitConverter.ToUInt32(Block, Offset);
            Right = BitConverter.ToUInt32(Block, Offset + 4);
            Left = Convert.ToUInt32(Left >> 24 | Left >> 8 & 65280 | Left << 8 & 16711680 | Left << 24);
            Right = Convert.ToUInt32(Right >> 24 | Right >> 8 & 65280 | Right << 8 & 16711680 | Right << 24);
            // Decryption begins with the subkey that encryption applied last.
            Left = Left ^ (uint)FPBox[17];
            v2 = Convert.ToInt64(Convert.ToUInt64(Right));
            v2 = v2 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[16];
            Right = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Left));
            v2 = v2 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[15];
            Left = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Right));
            v2 = v2 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[14];
            Right = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Left));
            v2 = v2 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[13];
            Left = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Right));
            v2 = v2 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[12];
            Right = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Left));
            v2 = v2 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[11];
            Left = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Right));
            v2 = v2 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[10];
            Right = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Left));
            v2 = v2 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[9];
            Left = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Right));
            v2 = v2 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[8];
            Right = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Left));
            v2 = v2 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[7];
            Left = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Right));
            v2 = v2 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[6];
            Right = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Left));
            v2 = v2 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[5];
            Left = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Right));
            v2 = v2 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[4];
            Right = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Left));
            v2 = v2 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[3];
            Left = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Right));
            v2 = v2 ^ (FSBox[0][Left >> 24 & 255] + FSBox[1][Left >> 16 & 255] ^ FSBox[2][Left >> 8 & 255]) + FSBox[3][Left & 255] ^ FPBox[2];
            Right = (uint)v2;
            v2 = Convert.ToInt64(Convert.ToUInt64(Left));
            v2 = v2 ^ (FSBox[0][Right >> 24 & 255] + FSBox[1][Right >> 16 & 255] ^ FSBox[2][Right >> 8 & 255]) + FSBox[3][Right & 255] ^ FPBox[1];
            Left = (uint)v2;
            // Subkey 0 is removed last, mirroring its first use in EncryptECB.
            Right = Right ^ (uint)FPBox[0];
            Left = Convert.ToUInt32(Convert.ToUInt32(Left) >> 24 | Convert.ToUInt32(Left) >> 8 & 65280 | Convert.ToUInt32(Left) << 8 & 16711680 | Convert.ToUInt32(Left) << 24);
            Right = Convert.ToUInt32(Right >> 24 | Right >> 8 & 65280 | Right << 8 & 16711680 | Right << 24);
            Array.Copy(BitConverter.GetBytes(Right), 0, Block, Offset, 4);
            Array.Copy(BitConverter.GetBytes(Convert.ToUInt32(Left)), 0, Block, Offset + 4, 4);
        }

        /// <summary>
        /// Sets up the cipher from Key and IV. Len is the count of key bytes used, cycled to fill
        /// 18 words; it must be at least 1, since a zero Len makes the % operations throw
        /// DivideByZeroException, and no larger than Key.Length. A null IV gives an all-zero chain
        /// start.
        /// </summary>
        public void Init([In()] byte[] Key, int Len, [In()] byte[] IV)
        {
            {
                // Resizes FInitBlock to exactly 8 bytes, keeping up to 8 old bytes; its content is
                // overwritten just below, so this step ensures the buffer exists. The same pattern
                // sizes FLastBlock, FPBox, FSBox and each table.
                byte[] OldInitBlock = FInitBlock;
                byte[] NewInitBlock = new byte[8];
                int CopySize = OldInitBlock == null ? 0 : OldInitBlock.Length;
                if (CopySize > 8)
                    CopySize = 8;
                if (CopySize > 0)
                    Array.Copy(OldInitBlock, NewInitBlock, CopySize);
                FInitBlock = NewInitBlock;
            }
            {
                byte[] OldLastBlock = FLastBlock;
                byte[] NewLastBlock = new byte[8];
                int CopySize = OldLastBlock == null ? 0 : OldLastBlock.Length;
                if (CopySize > 8)
                    CopySize = 8;
                if (CopySize > 0)
                    Array.Copy(OldLastBlock, NewLastBlock, CopySize);
                FLastBlock = NewLastBlock;
            }
            // Without an IV both blocks are cleared, so the first block is chained against zeros.
            if (IV == null)
            {
                edbcommon.Units.edbcommon.ClearBytes(ref FInitBlock, 0, 8);
                edbcommon.Units.edbcommon.ClearBytes(ref FLastBlock, 0, 8);
            }
            else
            {
                // The same IV bytes seed both the saved start block and the live chain value.
                edbcommon.Units.edbcommon.MoveBytes(IV, 0, ref FInitBlock, 0, 8);
                edbcommon.Units.edbcommon.MoveBytes(IV, 0, ref FLastBlock, 0, 8);
            }
            // Block that Init encrypts over and over to derive the final tables, starting from
            // zeros.
            byte[] WorkBlock = new byte[8];
            edbcommon.Units.edbcommon.ClearBytes(ref WorkBlock, 0, 8);
            {
                long[] OldPBox = FPBox;
                long[] NewPBox = new long[18];
                int CopySize = OldPBox == null ? 0 : OldPBox.Length;
                if (CopySize > 18)
                    CopySize = 18;
                if (CopySize > 0)
                    Array.Copy(OldPBox, NewPBox, CopySize);
                FPBox = NewPBox;
            }
            {
                long[][] OldSBox = FSBox;
                long[][] NewSBox = new long[4][];
                int CopySize = OldSBox == null ? 0 : OldSBox.Length;
                if (CopySize > 4)
                    CopySize = 4;
                if (CopySize > 0)
                    Array.Copy(OldSBox, NewSBox, CopySize);
                FSBox = NewSBox;
            }
            // FSBox has just been given 4 slots, so this loops i = 0..3 and gives each slot a
            // 256-entry table.
            int LastSBox = (FSBox == null ? 0 : FSBox.Length) - 1;
            for (int i = 0; i <= LastSBox; i++)
            {
                {
                    long[] OldBox = FSBox[i];
                    long[] NewBox = new long[256];
                    int CopySize = OldBox == null ? 0 : OldBox.Length;
                    if (CopySize > 256)
                        CopySize = 256;
                    if (CopySize > 0)
                        Array.Copy(OldBox, NewBox, CopySize);
                    FSBox[i] = NewBox;
                }
            }
            {
                // Load the unit's default tables into all 18 subkeys and all 1024 table entries,
                // replacing whatever an earlier Init left there.
                for (int i = 0; i <= 17; i++)
                {
                    FPBox[i] = edbcommon.Units.edbcommon.DefaultPBox[i];
                }
            }
            {
                for (int j = 0; j <= 3; j++)
                {
                    for (int i = 0; i <= 255; i++)
                    {
                        FSBox[j][i] = edbcommon.Units.edbcommon.DefaultSBox[j, i];
                    }
                }
            }
            uint Value = 0;
            int J = 0;
            {
                // XORs key material into each subkey: four key bytes taken cyclically from J, the
                // byte at J most significant. With Len = 5 and bytes k0..k4, I = 0 uses k0 k1 k2
                // k3 and moves J to 4; I = 1 uses k4 k0 k1 k2 and moves J to 3. J stays below Len,
                // so Key[J] is in range when Len <= Key.Length.
                for (int I = 0; I <= 17; I++)
                {
                    Value = Key[(J + 3) % Len];
                    Value = Value + ((uint)Key[(J + 2) % Len] << 8);
                    Value = Value + ((uint)Key[(J + 1) % Len] << 16);
                    Value = Value + ((uint)Key[J] << 24);
                    FPBox[I] = FPBox[I] ^ Value;
                    J = (J + 4) % Len;
                }
            }
            {
                // Encrypts WorkBlock in place each pass, so each output is the next input. Nine
                // passes fill the subkeys two at a time (0-1, 2-3, up to 16-17), and each pass
                // already uses the subkeys replaced by earlier passes.
                for (int i = 0; i <= 8; i++)
                {
                    EncryptECB(ref WorkBlock, 0);
                    // Reads the first four bytes as a big-endian word; the int shift can go
                    // negative when the high byte is 128 or more, but the uint cast keeps the bit
                    // pattern, so the stored value lies in 0..2^32-1.
                    FPBox[i << 1] = (long)(uint)(WorkBlock[3] + (WorkBlock[2] << 8) + (WorkBlock[1] << 16) + (WorkBlock[0] << 24));
                    FPBox[(i << 1) + 1] = (long)(uint)(WorkBlock[7] + (WorkBlock[6] << 8) + (WorkBlock[5] << 16) + (WorkBlock[4] << 24));
                }
            }
            {
                // Continues the same chain from the subkey pass: 128 encryptions per table, each
                // filling two entries, 512 in all for the 1024 entries, and each one uses the
                // entries replaced so far.
                for (int j = 0; j <= 3; j++)
                {
                    for (int i = 0; i <= 127; i++)
                    {
                        EncryptECB(ref WorkBlock, 0);
                        FSBox[j][i << 1] = (long)(uint)(WorkBlock[3] + (WorkBlock[2] << 8) + (WorkBlock[1] << 16) + (WorkBlock[0] << 24));
                        FSBox[j][(i << 1) + 1] = (long)(uint)(WorkBlock[7] + (WorkBlock[6] << 8) + (WorkBlock[5] << 16) + (WorkBlock[4] << 24));
                    }
                }
            }
        }

        /// <summary>
        /// CBC encryption of one block in place: XOR with the previous ciphertext or the IV,
        /// encrypt, then keep the result as the next chain value. Init must run first, since
        /// FLastBlock is only created there.
        /// </summary>
        public void Encrypt(ref byte[] Block, int Offset)
        {
            XorBlock(ref Block, Offset, FLastBlock);
            EncryptECB(ref Block, Offset);
            edbcommon.Units.edbcommon.MoveBytes(Block, Offset, ref FLastBlock, 0, 8);
        }

        /// <summary>
        /// CBC decryption of one block in place; blocks must arrive in the order they were
        /// encrypted, starting from the same IV or after Reset.
        /// </summary>
        public void Decrypt(ref byte[] Block, int Offset)
        {
            byte[] ZBlock = new byte[8];
            // Save the ciphertext first, because DecryptECB overwrites it and the next block needs
            // it as its chain value.
            edbcommon.Units.edbcommon.MoveBytes(Block, Offset, ref ZBlock, 0, 8);
            DecryptECB(ref Block, Offset);
            // Undo the XOR with the previous ciphertext or the IV.
            XorBlock(ref Block, Offset, FLastBlock);
            edbcommon.Units.edbcommon.MoveBytes(ZBlock, 0, ref FLastBlock, 0, 8);
        }

        /// <summary>
        /// Restarts the chain at the IV from the last Init while keeping the key tables, so a new
        /// message can be processed with the same key.
        /// </summary>
        public void Reset()
        {
            edbcommon.Units.edbcommon.MoveBytes(FInitBlock, 0, ref FLastBlock, 0, 8);
        }

        public TEDBBlowfish() : base()
        {
        }

        /// <summary>
        /// This and the members that follow pass the call, with this instance or the class
        /// reference, to TObjectHelper.
        /// </summary>
        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof(TClass))]
        public TClass ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        /// <summary>
        /// The class-level members take the TEDBBlowfishClass reference as Self in place of an
        /// instance.
        /// </summary>
        [TMethod(4u)]
        public static string ClassName(TEDBBlowfish.TEDBBlowfishClass Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(TEDBBlowfish.TEDBBlowfishClass Self, [In()] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof(TClass))]
        public static TClass ClassParent(TEDBBlowfish.TEDBBlowfishClass Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(TEDBBlowfish.TEDBBlowfishClass Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(TEDBBlowfish.TEDBBlowfishClass Self, TClass AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4u)]
        public static System.Reflection.MemberInfo MethodAddress(TEDBBlowfish.TEDBBlowfishClass Self, [In()] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(TEDBBlowfish.TEDBBlowfishClass Self, System.Reflection.MemberInfo ACode)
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
    }
}
