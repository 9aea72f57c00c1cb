/*
 * Implements the Blowfish block cipher in CBC mode, working in place on 8-byte blocks. Init sizes
 * the state arrays, loads the default P and S tables from edbcommon, XORs the key into the P
 * entries and then refills every table by repeatedly encrypting a zeroed block. Encrypt and
 * Decrypt chain through FLastBlock, and Reset returns it to the IV kept in FInitBlock. EncryptECB
 * and DecryptECB split a block into two 32-bit halves for the 16-round CalcEncrypt and
 * CalcDecrypt. The nested MetaClass and the static helpers forward class-reference operations to
 * TObjectHelper.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
    public class TEDBBlowfish
    {
        /// <summary>
        /// IV captured by Init, or eight zero bytes when no IV is given; Reset copies it back into
        /// FLastBlock.
        /// </summary>
        internal byte[] FInitBlock;
        /// <summary>
        /// Chaining value: the IV after Init or Reset, otherwise the last ciphertext block that
        /// Encrypt produced or Decrypt consumed.
        /// </summary>
        internal byte[] FLastBlock;
        /// <summary>
        /// Eighteen 32-bit subkeys; entries 0 to 16 are mixed into the 16 rounds and entry 17 into
        /// the final step.
        /// </summary>
        internal uint[] FPBox;
        /// <summary>
        /// Four 256-entry tables, each indexed by one byte of a 32-bit half inside the round
        /// function.
        /// </summary>
        internal uint[][] FSBox;

        /// <summary>
        /// Runs edbcommon's static constructor before this class is first used, since Init reads
        /// DefaultPBox and DefaultSBox from it.
        /// </summary>
        static TEDBBlowfish()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edbcommon).TypeHandle);
        }

        /// <summary>
        /// XORs the 8 bytes of Block starting at Offset with MaskBlock[0..7], in place. Block must
        /// have at least Offset + 8 bytes, or indexing throws.
        /// </summary>
        internal void XorBlock(ref byte[] Block, int Offset, [In] byte[] MaskBlock)
        {
            int I;
            {
                I = 0;
                do
                {
                    ref byte local = ref Block[Offset + I];
                    local = (byte)((uint)local ^ (uint)MaskBlock[I]);
                    I++;
                } while (I != 8);
            }
        }

        /// <summary>
        /// Encrypts one 64-bit block held as two halves, using the tables that Init set up. FPBox
        /// and FSBox must already be filled, or the lookups throw.
        /// </summary>
        internal void CalcEncrypt(ref uint L, ref uint R)
        {
            // Reverses the byte order of each half. On a little-endian host the bytes 01 02 03 04
            // read by BitConverter give 0x04030201, and the swap turns that into 0x01020304, so
            // the first byte of the block becomes the top byte.
            L = (L >> 24) | ((L >> 8) & 0xff00u) | ((L << 8) & 0xff0000u) | (L << 24);
            R = (R >> 24) | ((R >> 8) & 0xff00u) | ((R << 8) & 0xff0000u) | (R << 24);
            L = L ^ this.FPBox[0];
            // Each line is one round. Because + binds tighter than ^, this reads as R ^ ((((S0 +
            // S1) ^ S2) + S3)) ^ P. The additions wrap modulo 2^32. Each round also folds in the
            // next subkey, so the halves alternate with no explicit swap.
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[1];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[2];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[3];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[4];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[5];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[6];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[7];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[8];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[9];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[10];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[11];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[12];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[13];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[14];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[15];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[16];
            // After the sixteenth round, only the last subkey is left to apply, and it goes to R.
            R = R ^ FPBox[17];
            // Restores host byte order, so the BitConverter.GetBytes calls in EncryptECB write the
            // words back in the block's original byte layout.
            L = (L >> 24) | ((L >> 8) & 0xff00u) | ((L << 8) & 0xff0000u) | (L << 24);
            R = (R >> 24) | ((R >> 8) & 0xff00u) | ((R << 8) & 0xff0000u) | (R << 24);
        }

        /// <summary>
        /// Undoes CalcEncrypt by running the same rounds with the subkeys in reverse order, 17 down
        /// to 0. Its input L is the word that EncryptECB wrote first, which is the encrypted R.
        /// </summary>
        internal void CalcDecrypt(ref uint L, ref uint R)
        {
            L = (L >> 24) | ((L >> 8) & 0xff00u) | ((L << 8) & 0xff0000u) | (L << 24);
            R = (R >> 24) | ((R >> 8) & 0xff00u) | ((R << 8) & 0xff0000u) | (R << 24);
            L = L ^ this.FPBox[17];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[16];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[15];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[14];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[13];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[12];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[11];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[10];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[9];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[8];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[7];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[6];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[5];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[4];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[3];
            R = R ^ ((this.FSBox[0][L >> 24 & 255u] + this.FSBox[1][L >> 16 & 255u]) ^ this.FSBox[2][L >> 8 & 255u]) + this.FSBox[3][L & 255u] ^ this.FPBox[2];
            L = L ^ ((this.FSBox[0][R >> 24 & 255u] + this.FSBox[1][R >> 16 & 255u]) ^ this.FSBox[2][R >> 8 & 255u]) + this.FSBox[3][R & 255u] ^ this.FPBox[1];
            R = R ^ FPBox[0];
            L = (L >> 24) | ((L >> 8) & 0xff00u) | ((L << 8) & 0xff0000u) | (L << 24);
            R = (R >> 24) | ((R >> 8) & 0xff00u) | ((R << 8) & 0xff0000u) | (R << 24);
        }

        /// <summary>
        /// Encrypts the 8 bytes at Offset in place without chaining. Init uses it directly on the
        /// mask block, and Encrypt uses it after XORing in the chaining value.
        /// </summary>
        internal void EncryptECB(ref byte[] Block, int Offset)
        {
            uint L = BitConverter.ToUInt32(Block, Offset);
            uint R = BitConverter.ToUInt32(Block, Offset + 4);
            this.CalcEncrypt(ref L, ref R);
            // Writes R before L, so the two halves change places. DecryptECB reads them back in
            // that swapped order, which is what makes decryption invert encryption.
            Buffer.BlockCopy(BitConverter.GetBytes(R), 0, Block, Offset, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(L), 0, Block, Offset + 4, 4);
        }

        /// <summary>
        /// Inverse of EncryptECB. It reads the two words, runs CalcDecrypt and writes them back
        /// with the halves swapped again.
        /// </summary>
        internal void DecryptECB(ref byte[] Block, int Offset)
        {
            uint L = BitConverter.ToUInt32(Block, Offset);
            uint R = BitConverter.ToUInt32(Block, Offset + 4);
            this.CalcDecrypt(ref L, ref R);
            Buffer.BlockCopy(BitConverter.GetBytes(R), 0, Block, Offset, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(L), 0, Block, Offset + 4, 4);
        }

        /// <summary>
        /// Keys the cipher and sets the IV. Len must be positive, or the % Len steps divide by
        /// zero, and Key must hold at least Len bytes. IV may be null, in which case the chain
        /// starts from zeros.
        /// </summary>
        public void Init([In] byte[] Key, int Len, [In] byte[] IV)
        {
            int I;
            byte[] mask;
            uint Z;
            // Gives FInitBlock exactly 8 bytes, copying up to 8 existing ones, so the 8-byte moves
            // below stay in range. The same pattern then fixes FLastBlock at 8, FPBox at 18, FSBox
            // at 4 slots and each table at 256 entries.
            byte[] newInitBlock = new byte[8];
            byte[] oldInitBlock = this.FInitBlock;
            if (oldInitBlock != null) {
                int count = oldInitBlock.Length;
                if (count > 8) {
                    count = 8;
                }
                if (count > 0) {
                    Array.Copy(oldInitBlock, newInitBlock, count);
                }
            }
            this.FInitBlock = newInitBlock;
            byte[] newLastBlock = new byte[8];
            byte[] oldLastBlock = this.FLastBlock;
            if (oldLastBlock != null) {
                int count = oldLastBlock.Length;
                if (count > 8) {
                    count = 8;
                }
                if (count > 0) {
                    Array.Copy(oldLastBlock, newLastBlock, count);
                }
            }
            this.FLastBlock = newLastBlock;
            if (IV == null)
            {
                edbcommon.ClearBytes(ref FInitBlock, 0, 8);
                edbcommon.ClearBytes(ref FLastBlock, 0, 8);
            }
            else
            {
                edbcommon.MoveBytes(IV, 0, ref this.FInitBlock, 0, 8);
                edbcommon.MoveBytes(IV, 0, ref this.FLastBlock, 0, 8);
            }
            // The all-zero block that the expansion loops encrypt over and over. Each output is
            // fed into the next encryption.
            mask = new byte[8];
            edbcommon.ClearBytes(ref mask, 0, 8);
            uint[] newPBox = new uint[18];
            uint[] oldPBox = this.FPBox;
            if (oldPBox != null) {
                int count = oldPBox.Length;
                if (count > 18) {
                    count = 18;
                }
                if (count > 0) {
                    Array.Copy(oldPBox, newPBox, count);
                }
            }
            this.FPBox = newPBox;
            uint[][] newSBoxes = new uint[4][];
            uint[][] oldSBoxes = this.FSBox;
            if (oldSBoxes != null) {
                int count = oldSBoxes.Length;
                if (count > 4) {
                    count = 4;
                }
                if (count > 0) {
                    Array.Copy(oldSBoxes, newSBoxes, count);
                }
            }
            this.FSBox = newSBoxes;
            // FSBox was just given 4 slots, so sBoxHigh is 3 and each of the four slots receives a
            // 256-entry table.
            int sBoxHigh = ((this.FSBox == null) ? 0 : this.FSBox.Length) - 1;
            I = 0;
            while (I <= sBoxHigh)
            {
                ref uint[] slot = ref this.FSBox[I];
                uint[] oldSBox = slot;
                uint[] newSBox = new uint[256];
                if (oldSBox != null)
                {
                    int count = oldSBox.Length;
                    if (count > 256)
                    {
                        count = 256;
                    }
                    if (count > 0)
                    {
                        Array.Copy(oldSBox, newSBox, count);
                    }
                }
                slot = newSBox;
                I++;
            }
            // Loads the fixed starting subkeys. The key is mixed into these values, not into empty
            // tables.
            I = 0;
            do
            {
                this.FPBox[I] = (uint)edbcommon.DefaultPBox[I];
                I++;
            } while (I != 18);
            {
                I = 0;
                do
                {
                    int J;
                    {
                        J = 0;
                        do
                        {
                            this.FSBox[I][J] = (uint)edbcommon.DefaultSBox[I, J];
                            J++;
                        } while (J != 256);
                    }
                    I++;
                } while (I != 4);
            }
            // idx walks the key cyclically, 4 bytes per subkey, and always stays below Len.
            int idx = 0;
            {
                I = 0;
                do
                {
                    // Packs 4 key bytes into a word with the first byte on top, wrapping past the
                    // end. With Len = 5, subkey 0 takes bytes 0,1,2,3, subkey 1 takes bytes
                    // 4,0,1,2, and subkey 2 takes bytes 3,4,0,1.
                    Z = (uint)Key[(idx + 3) % Len] | (uint)Key[(idx + 2) % Len] << 8 | (uint)Key[(idx + 1) % Len] << 16 | (uint)Key[idx] << 24;
                    ref uint local = ref this.FPBox[I];
                    local ^= Z;
                    idx = (idx + 4) % Len;
                    I++;
                } while (I != 18);
            }
            {
                I = 0;
                do
                {
                    // Nine encryptions each fill two subkeys, 18 in all. Each one already uses the
                    // subkeys replaced before it, so the result depends on the whole key.
                    this.EncryptECB(ref mask, 0);
                    // Reads mask bytes 0 to 3 as a big-endian word for the even entry and bytes 4
                    // to 7 for the odd entry.
                    this.FPBox[I << 1] = mask[3] + ((uint)mask[2] << 8) + ((uint)mask[1] << 16) + ((uint)mask[0] << 24);
                    this.FPBox[(I << 1) + 1] = mask[7] + ((uint)mask[6] << 8) + ((uint)mask[5] << 16) + ((uint)mask[4] << 24);
                    I++;
                } while (I != 9);
            }
            {
                I = 0;
                do
                {
                    int J;
                    {
                        J = 0;
                        do
                        {
                            // Continues the same chain for 4 × 128 = 512 more encryptions, each
                            // filling two adjacent entries of table I. Later tables therefore
                            // depend on every earlier replacement.
                            this.EncryptECB(ref mask, 0);
                            this.FSBox[I][J << 1] = mask[3] + ((uint)mask[2] << 8) + ((uint)mask[1] << 16) + ((uint)mask[0] << 24);
                            this.FSBox[I][(J << 1) + 1] = mask[7] + ((uint)mask[6] << 8) + ((uint)mask[5] << 16) + ((uint)mask[4] << 24);
                            J++;
                        } while (J != 128);
                    }
                    I++;
                } while (I != 4);
            }
        }

        /// <summary>
        /// CBC encryption of the 8 bytes at Offset, in place: XOR with the chaining value, encrypt,
        /// then keep the ciphertext as the next chaining value. Blocks must be passed in order.
        /// </summary>
        public void Encrypt(ref byte[] Block, int Offset)
        {
            this.XorBlock(ref Block, Offset, this.FLastBlock);
            this.EncryptECB(ref Block, Offset);
            edbcommon.MoveBytes(Block, Offset, ref this.FLastBlock, 0, 8);
        }

        /// <summary>
        /// CBC decryption of the 8 bytes at Offset, in place. Encrypt and Decrypt share FLastBlock,
        /// so one instance keeps a single chain.
        /// </summary>
        public void Decrypt(ref byte[] Block, int Offset)
        {
            byte[] InBlock;
            checked
            {
                InBlock = new byte[8];
                // Saves the ciphertext before DecryptECB overwrites it, because that ciphertext is
                // the chaining value for the next block.
                edbcommon.MoveBytes(Block, Offset, ref InBlock, 0, 8);
                this.DecryptECB(ref Block, Offset);
                this.XorBlock(ref Block, Offset, this.FLastBlock);
                edbcommon.MoveBytes(InBlock, 0, ref this.FLastBlock, 0, 8);
            }
        }

        /// <summary>
        /// Restarts the chain from the IV so that a new message can be processed with the same key.
        /// It does not repeat the key setup.
        /// </summary>
        public void Reset()
        {
            checked
            {
                edbcommon.MoveBytes(this.FInitBlock, 0, ref this.FLastBlock, 0, 8);
            }
        }

        /// <summary>
        /// This method and the class-reference helpers below forward to TObjectHelper, passing this
        /// instance or the MetaClass.
        /// </summary>
        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: Borland.Delphi.TAliasType(typeof(TClass))]
        public TClass ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [Borland.Delphi.TMethod(4u)]
        public static string ClassName(MetaClass Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [Borland.Delphi.TMethod(4u)]
        public static bool ClassNameIs(MetaClass Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [Borland.Delphi.TMethod(4u)]
        [return: Borland.Delphi.TAliasType(typeof(TClass))]
        public static TClass ClassParent(MetaClass Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [Borland.Delphi.TMethod(4u)]
        public static Type ClassInfo(MetaClass Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [Borland.Delphi.TMethod(4u)]
        public static bool InheritsFrom(MetaClass Self, TClass AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [Borland.Delphi.TMethod(4u)]
        public static System.Reflection.MemberInfo MethodAddress(MetaClass Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [Borland.Delphi.TMethod(4u)]
        public static string MethodName(MetaClass Self, System.Reflection.MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }

        public object FieldAddress([In] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Class-reference type for TEDBBlowfish. Its single Instance is created in the static
        /// constructor.
        /// </summary>
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class MetaClass : TClass
        {
            public static TEDBBlowfish.MetaClass Instance;

            public MetaClass()
            {
                this.FInstanceTypeHandle = typeof(TEDBBlowfish).TypeHandle;
            }

            /// <summary>
            /// Creates Instance and then makes sure TEDBBlowfish's own static constructor, and
            /// through it edbcommon's, has run.
            /// </summary>
            static MetaClass()
            {
                TEDBBlowfish.MetaClass.Instance = new TEDBBlowfish.MetaClass();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBBlowfish).TypeHandle);
            }

            /// <summary>
            /// Returns a new instance with empty tables. Init must be called on it before it can
            /// encrypt or decrypt.
            /// </summary>
            public virtual object CreateInstance()
            {
                object instance = new TEDBBlowfish();
                return instance;
            }
        }
    }
}
