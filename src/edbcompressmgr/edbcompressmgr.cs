/*
 * Sets up the fixed code table used for the static L tree. TEDBStaticLTreeDesc copies 288 preset
 * entries from the unit's STATIC_L_TREE into FTree and sizes FExtraBits to 29 slots filled from
 * EXTRA_L_BITS. It then sets the extra base, element count and maximum length. The two structs
 * hold one tree entry as a Freq and Len pair and one inflate table entry. Like the class, each
 * forces the unit's static constructor to run first.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using edbcommon;
using edbenv;
namespace edbcompressmgr
{
    /// <summary>
    /// LayoutKind.Auto lets the runtime choose the field order, so this struct cannot be passed to
    /// native code by the marshaler.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    public struct TEDBTreeDataItem
    {
        public System.UInt16 Freq;
        public System.UInt16 Len;
        static TEDBTreeDataItem()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcompressmgr.Units.edbcompressmgr).TypeHandle);
        }
    }
    [StructLayout(LayoutKind.Auto)]
    public struct TEDBInflateTreeItem
    {
        public System.Byte Exop;
        public System.Byte Bits;
        public System.UInt32 Base;
        static TEDBInflateTreeItem()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcompressmgr.Units.edbcompressmgr).TypeHandle);
        }
    }
    [TUnitName("edbcompressmgr")]
    public class TEDBStaticLTreeDesc : TEDBStaticTreeDesc
    {
        /// <summary>
        /// Relies on FTree.Data already having at least 288 slots. The loop writes through a ref
        /// into each slot and allocates nothing.
        /// </summary>
        public TEDBStaticLTreeDesc()
        {
            int I;
            FTree.Size = 288;
            {
                I = 0;
                if (I <= FTree.Size - 1)
                {
                    do
                    {
                        ref edbcompressmgr.TEDBTreeDataItem Item = ref FTree.Data[I];
                        Item = edbcompressmgr.Units.edbcompressmgr.STATIC_L_TREE[I];
                        I++;
                    }
                    while (I != FTree.Size);
                }
            }
            {
                int CopyCount;
                // Resizes FExtraBits to 29 while keeping up to 29 old values: null gives a zeroed
                // array, and 40 old entries keep their first 29. The next loop then overwrites all
                // 29.
                int[] OldBits = FExtraBits;
                int[] NewBits = new int[29];
                if ((OldBits != null ? OldBits.Length : 0) > 29)
                {
                    CopyCount = 29;
                }
                else
                {
                    CopyCount = OldBits != null ? OldBits.Length : 0;
                }
                if (CopyCount > 0)
                {
                    Array.Copy(OldBits, NewBits, CopyCount);
                }
                FExtraBits = NewBits;
            }
            {
                {
                    I = 0;
                    if (I <= (FExtraBits != null ? FExtraBits.Length : 0) - 1)
                    {
                        do
                        {
                            FExtraBits[I] = edbcompressmgr.Units.edbcompressmgr.EXTRA_L_BITS[I];
                            I++;
                        }
                        while (I != FExtraBits.Length);
                    }
                }
            }
            // FElems is set to 286 although 288 entries were copied, so the table holds two
            // entries beyond the element count.
            FExtraBase = 257;
            FElems = 286;
            FMaxLength = 15;
        }

        static TEDBStaticLTreeDesc()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcompressmgr.Units.edbcompressmgr).TypeHandle);
        }

        /// <summary>
        /// Class-reference object for TEDBStaticLTreeDesc. The static constructor builds the single
        /// Instance, and sp returns a new descriptor typed as Object.
        /// </summary>
        [System.CLSCompliantAttribute(false)]
        [ComVisible(false)]
        public class MetaTEDBStaticLTreeDesc : TEDBStaticTreeDesc.de
        {
            public static TEDBStaticLTreeDesc.MetaTEDBStaticLTreeDesc Instance;

            public MetaTEDBStaticLTreeDesc()
                : base()
            {
                FInstanceTypeHandle = typeof(edbcompressmgr.TEDBStaticLTreeDesc).TypeHandle;
                FClassParent = TEDBStaticTreeDesc.de.vr;
            }

            public override Object sp() { Object result = new TEDBStaticLTreeDesc(); return result; }

            static MetaTEDBStaticLTreeDesc()
            {
                Instance = new TEDBStaticLTreeDesc.MetaTEDBStaticLTreeDesc();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBStaticLTreeDesc).TypeHandle);
            }
        }

    }
}
