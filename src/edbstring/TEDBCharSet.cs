/*
 * Represents a set of characters as a TEDBBitmap in which character code n is stored as bit n. The
 * constructor sizes the bitmap to 256 bits. AddChar and AddCharRange grow the bitmap to cover
 * larger codes before setting bits, while RemoveChar and CharInSet use it as it stands. AsString
 * walks the set bits in ascending order with NextBitSet and builds a string from them. Dispose
 * releases the bitmap, guarded so that a second call does nothing.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using edbcommon;
using edbmath;
using edbstring;

namespace edbstring
{
    [TUnitName("edbstring")]
    public class TEDBCharSet : IDisposable
    {
        /// <summary>
        /// Owned by this set: it is created in the constructor and released in Dispose.
        /// </summary>
        internal edbcommon.TEDBBitmap FBitmap;

        [Browsable(false)]
        public string AsString
        {
            get
            {
                string result_ = GetAsString();
                return result_;
            }
        }

        /// <summary>
        /// Starts at 0 so the first NextBitSet call returns the lowest set code. Each code found is
        /// cast to char and passed through System.alt before being appended, and the loop ends when
        /// no higher bit is set within BitCount.
        /// </summary>
        internal string GetAsString()
        {
            string result_ = "";
            int ch = 0;
            while (FBitmap.NextBitSet(ref ch))
                result_ += Borland.Delphi.Units.System.alt((char) ch);
            return result_;
        }

        /// <summary>
        /// Raises BitCount to Value's code when that is larger and never lowers it, so the bit
        /// exists before SetBit writes it. For example, adding code 300 to the 256-bit default
        /// grows the bitmap to 300 bits.
        /// </summary>
        public void AddChar(char Value)
        {
            edbcommon.TEDBBitmap Bitmap = FBitmap;
            Bitmap.BitCount = edbmath.Units.edbmath.Max(Bitmap.BitCount, (int) Value);
            Bitmap.SetBit((int) Value);
        }

        /// <summary>
        /// Grows the bitmap to cover ToValue, then sets every code from FromValue to ToValue
        /// inclusive. The unsigned comparison sets no bits when FromValue is above ToValue, though
        /// the growth has already happened.
        /// </summary>
        public void AddCharRange(char FromValue, char ToValue)
        {
            int Ch;
            int StopIndex;

            edbcommon.TEDBBitmap Bitmap = FBitmap;
            Bitmap.BitCount = edbmath.Units.edbmath.Max(Bitmap.BitCount, (int) ToValue);
            {
                StopIndex = (int) ToValue;
                Ch = (int) FromValue;
                if ((uint) StopIndex >= (uint) Ch)
                {
                    StopIndex++;
                    do
                    {
                        Bitmap.SetBit(Ch);
                        Ch++;
                    } while (Ch != StopIndex);
                }
            }
        }

        /// <summary>
        /// Unlike AddChar, this does not grow the bitmap, so Value must fall within the words
        /// already allocated.
        /// </summary>
        public void RemoveChar(char Value)
        {
            edbcommon.TEDBBitmap Bitmap = FBitmap;
            Bitmap.ClearBit((int) Value);
        }

        /// <summary>
        /// Same precondition as RemoveChar: the bitmap is not grown to cover Value.
        /// </summary>
        public bool CharInSet(char Value)
        {
            bool result_ = FBitmap.BitSet((int) Value);
            return result_;
        }

        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof (TClass))]
        public TClass ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [TMethodAttribute(4u)]
        public static string ClassName(MetaTEDBCharSet Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethodAttribute(4u)]
        public static bool ClassNameIs(MetaTEDBCharSet Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [
        TMethodAttribute(4u)]
        [return: TAliasType(typeof (TClass))
        ]
        public static TClass ClassParent(MetaTEDBCharSet Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethodAttribute(4u)]
        public static Type ClassInfo(MetaTEDBCharSet Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethodAttribute(4u)]
        public static bool InheritsFrom(MetaTEDBCharSet Self, TClass AClass)
        {
            bool result_ = TObjectHelper.InheritsFrom(Self, AClass);
            return result_;
        }

        [TMethodAttribute(4u)]
        public static MemberInfo MethodAddress(MetaTEDBCharSet Self, [In] string AName)
        {
            MemberInfo result_ = TObjectHelper.MethodAddress(Self, AName);
            return result_;
        }

        [TMethodAttribute(4u)]
        public static string MethodName(MetaTEDBCharSet Self, MemberInfo ACode)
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
        /// Metaclass for TEDBCharSet: CreateInstance goes through the public constructor, so a new
        /// set already has its 256-bit bitmap.
        /// </summary>
        [ComVisible(false),
        CLSCompliant(false)]
        public class MetaTEDBCharSet : Borland.Delphi.TClass
        {
            public MetaTEDBCharSet()
            {
                FInstanceTypeHandle = typeof (TEDBCharSet).TypeHandle;
            }

            public virtual object CreateInstance()
            {
                object result_ = new TEDBCharSet();
                return result_;
            }

            public static MetaTEDBCharSet Instance = new MetaTEDBCharSet();

            static MetaTEDBCharSet()
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof (TEDBCharSet).TypeHandle);
            }
        }

        protected internal bool Disposed_ = false;

        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                // FreeAndNil takes its argument by reference as object, so the field is copied to
                // an object local, and whatever comes back is cast and stored in FBitmap.
                object BitmapObject = FBitmap;
                edbcommon.Units.edbcommon.FreeAndNil(ref BitmapObject);
                FBitmap = BitmapObject as edbcommon.TEDBBitmap;
                Disposed_ = true;
            }
        }

        public TEDBCharSet()
        {
            FBitmap = new edbcommon.TEDBBitmap();
            // Presets 256 bits, so codes up to 256 are stored without growing the bitmap.
            FBitmap.BitCount = 256;
        }

        static TEDBCharSet()
        {
            // Runs the edbstring unit's class constructor before the class is first used.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof (edbstring.Units.edbstring).TypeHandle);
        }
    }
}
