/*
 * Stores three settings for one tree: a dynamic TEDBTree, an integer MaxCode and a
 * TEDBStaticTreeDesc. Each is exposed through a get/set property that stores and returns the value
 * unchanged. The remaining instance and static members pass class-name, parent, inheritance,
 * method, field, dispatch and free requests on to Borland.Delphi.TObjectHelper. The nested
 * TreeDescMetaClass holds a singleton Instance and a parameterless CreateInstance factory. Static
 * constructors make sure the edbcompressmgr unit is initialised before this type is used.
 */
using System;


namespace edbcompressmgr
{
    [Borland.Delphi.TUnitName("edbcompressmgr")]public class TEDBTreeDesc
    {
        /// <summary>
        /// Nothing in this class assigns these fields, so a new instance has null trees and a
        /// MaxCode of 0 until a caller sets them.
        /// </summary>
        internal TEDBTree FDynamicTree;
        internal int FMaxCode;
        internal TEDBStaticTreeDesc FStaticTreeDesc;

        [System.ComponentModel.Browsable(false)]
        public TEDBTree DynamicTree
        {
            get
            {
                TEDBTree result = FDynamicTree;
                return result;
            }
            set
            {
                FDynamicTree = value;
            }
        }

        /// <summary>
        /// MaxCode has no range check, so negative or very large values are kept exactly as
        /// assigned.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int MaxCode
        {
            get
            {
                int result = FMaxCode;
                return result;
            }
            set
            {
                FMaxCode = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBStaticTreeDesc StaticTreeDesc
        {
            get
            {
                TEDBStaticTreeDesc result = FStaticTreeDesc;
                return result;
            }
            set
            {
                FStaticTreeDesc = value;
            }
        }

        /// <summary>
        /// Free passes the instance to TObjectHelper.Free and does nothing else.
        /// </summary>
        public void Free()
        {
            Borland.Delphi.TObjectHelper.Free(this);
        }

        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
		public Borland.Delphi.g ClassType()
        {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }

        /// <summary>
        /// The class-level helpers take the metaclass as Self and cast it to object or
        /// Borland.Delphi.g before forwarding.
        /// </summary>
        [Borland.Delphi.TMethodAttribute(4)]
        public static System.String ClassName(TreeDescMetaClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassName((System.Object)Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        public static System.Boolean ClassNameIs(TreeDescMetaClass Self, [System.Runtime.InteropServices.In]System.String Name)
        {
            return Borland.Delphi.TObjectHelper.ClassNameIs((System.Object)Self, Name);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        public static Borland.Delphi.g ClassParent(TreeDescMetaClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassParent((Borland.Delphi.g)Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        public static System.Type ClassInfo(TreeDescMetaClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassInfo((Borland.Delphi.g)Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        public static System.Boolean InheritsFrom(TreeDescMetaClass Self, Borland.Delphi.g AClass)
        {
            return Borland.Delphi.TObjectHelper.InheritsFrom((Borland.Delphi.g)Self, AClass);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        public static System.Reflection.MemberInfo MethodAddress(TreeDescMetaClass Self, [System.Runtime.InteropServices.In]System.String AName)
        {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        public static System.String MethodName(TreeDescMetaClass Self, System.Reflection.MemberInfo ACode)
        {
            return Borland.Delphi.TObjectHelper.MethodName((System.Object)Self, ACode);
        }

        public System.Object FieldAddress([System.Runtime.InteropServices.In]System.String AName)
        {
            return Borland.Delphi.TObjectHelper.FieldAddress((System.Object)this, AName);
        }

		public void Dispatch(ref System.Object Message)
        {
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Runs the edbcompressmgr unit's class constructor first, so unit-level setup is done
        /// before any member of this type is used.
        /// </summary>
        static TEDBTreeDesc ()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcompressmgr.Units.edbcompressmgr).TypeHandle);
        }

        [System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
        public class TreeDescMetaClass : Borland.Delphi.g
        {
            public static TEDBTreeDesc.TreeDescMetaClass Instance;

            public TreeDescMetaClass()
            {
                // Stores this type's handle, so the metaclass instance is tied to TEDBTreeDesc.
                FInstanceTypeHandle = (typeof(TEDBTreeDesc)).TypeHandle;
            }

            static TreeDescMetaClass()
            {
                TEDBTreeDesc.TreeDescMetaClass.Instance = (new TEDBTreeDesc.TreeDescMetaClass());
                // Instance is assigned before TEDBTreeDesc's own static constructor is forced to
                // run, so it is already set while that constructor runs.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((typeof(TEDBTreeDesc)).TypeHandle);
            }

            public virtual System.Object CreateInstance()
            {
                // Returns a new, unconfigured TEDBTreeDesc typed as object; callers must cast it
                // and set its properties.
                System.Object result = (new TEDBTreeDesc());
                return result;
            }
        }
    }
}
