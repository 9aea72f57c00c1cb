/*
 * Holds a locale's numeric ID, name and short name. Each property reads or writes its backing
 * field directly, with no checks or side effects. The remaining methods give the class the Delphi
 * TObject surface by forwarding to TObjectHelper, and the nested metaclass creates instances and
 * exposes one shared Instance.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using edbenv;

namespace edbenv
{
    [TUnitName("edbenv")]
    public class TEDBLocale
    {
        /// <summary>
        /// Numeric identifier; it is zero until ID is set, since the constructor assigns nothing.
        /// </summary>
        internal int FID;
        /// <summary>
        /// Null until Name is set.
        /// </summary>
        internal string FName;
        /// <summary>
        /// Null until ShortName is set.
        /// </summary>
        internal string FShortName;

        [Browsable(false)]
        public int ID
        {
            get
            {
                int result_ = FID;
                return result_;
            }
            set
            {
                FID = value;
            }
        }

        [Browsable(false)]
        public string Name
        {
            get
            {
                string result_ = FName;
                return result_;
            }
            set
            {
                FName = value;
            }
        }

        [Browsable(false)]
        public string ShortName
        {
            get
            {
                string result_ = FShortName;
                return result_;
            }
            set
            {
                FShortName = value;
            }
        }

        /// <summary>
        /// Forwarded to TObjectHelper.Free; the class holds no resources of its own.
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
        public static string ClassName(MetaTEDBLocale Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethodAttribute(4u)]
        public static bool ClassNameIs(MetaTEDBLocale Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [
        TMethodAttribute(4u)]
        [return: TAliasType(typeof (TClass))
        ]
        public static TClass ClassParent(MetaTEDBLocale Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethodAttribute(4u)]
        public static Type ClassInfo(MetaTEDBLocale Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethodAttribute(4u)]
        public static bool InheritsFrom(MetaTEDBLocale Self, TClass AClass)
        {
            bool result_ = TObjectHelper.InheritsFrom(Self, AClass);
            return result_;
        }

        [TMethodAttribute(4u)]
        public static MemberInfo MethodAddress(MetaTEDBLocale Self, [In] string AName)
        {
            MemberInfo result_ = TObjectHelper.MethodAddress(Self, AName);
            return result_;
        }

        [TMethodAttribute(4u)]
        public static string MethodName(MetaTEDBLocale Self, MemberInfo ACode)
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
        /// Metaclass for TEDBLocale: it records the type handle and creates bare instances through
        /// CreateInstance, with every field at its default.
        /// </summary>
        [CLSCompliant(false),
        ComVisible(false)]
        public class MetaTEDBLocale : Borland.Delphi.TClass
        {
            public MetaTEDBLocale()
            {
                FInstanceTypeHandle = typeof (TEDBLocale).TypeHandle;
            }

            public virtual object CreateInstance()
            {
                object result_ = new TEDBLocale();
                return result_;
            }

            public static MetaTEDBLocale Instance = new MetaTEDBLocale();

            static MetaTEDBLocale()
            {
                // Makes sure TEDBLocale's static constructor has run once the metaclass is
                // initialized.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof (TEDBLocale).TypeHandle);
            }
        }

        static TEDBLocale()
        {
            // Runs the edbenv unit's class constructor before the locale class is first used.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof (edbenv.Units.edbenv).TypeHandle);
        }

        /// <summary>
        /// Leaves every field at its default value.
        /// </summary>
        public TEDBLocale()
        {
        }
    }
}
