/*
 * Keeps objects in a last-in, first-out stack backed by a growable array. Push grows the array if
 * needed and stores at index FCount - 1, and Pop takes from that same index and clears the slot.
 * Dispose passes each object still held to FreeAndNil, so the stack acts as owner of whatever is
 * left in it. The nested cu class creates instances and keeps one shared cu in vh, and the other
 * instance and static members forward to TObjectHelper.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace edbcommon
{
    [TUnitName("edbcommon")]
    public class TEDBObjectStack : IDisposable
    {
        /// <summary>
        /// Companion class for TEDBObjectStack: sp builds a new empty stack, and the instance
        /// constructor records the stack's type handle in FInstanceTypeHandle.
        /// </summary>
        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class cu : Borland.Delphi.g
        {
            public virtual object sp()
            {
                return new TEDBObjectStack();
            }
            
            /// <summary>
            /// Creates the shared vh before anything else, then forces TEDBObjectStack's static
            /// constructor to run, so the unit it depends on is initialised before the first stack
            /// is made.
            /// </summary>
            static cu()
            {
                vh = new TEDBObjectStack.cu();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBObjectStack).TypeHandle);
            }
            
            public
            cu() : base()
            {
                FInstanceTypeHandle = typeof(TEDBObjectStack).TypeHandle;
            }
            
            public static TEDBObjectStack.cu vh;
            
        }
        
        /// <summary>
        /// Number of live entries. Slots at FCount and above are null or unused, and the top of the
        /// stack is FObjects[FCount - 1].
        /// </summary>
        internal int FCount;
        /// <summary>
        /// Length of FObjects, kept equal to it by SetCapacity. It only ever grows.
        /// </summary>
        internal int FCapacity;
        internal object[] FObjects;
        protected internal bool Disposed_;
        
        /// <summary>
        /// Walks from the top entry down to index 0, passes each one to FreeAndNil and writes back
        /// what the ref parameter holds. It then empties the stack. With FCount 0, Index starts at
        /// -1, the loop is skipped and only the count reset runs.
        /// </summary>
        internal void FreeObjects()
        {
            int Index;
            
            object tempVar_ = null;
            Index = FCount - (int)1;
            if (Index >= 0)
                do
                {
                    tempVar_ = this.FObjects[Index];
                    edbcommon.Units.edbcommon.FreeAndNil(ref tempVar_);
                    this.FObjects[Index] = (object)tempVar_;
                    Index--;
                }
                while (!(Index == -(int)1));
            FCount = 0;
        }
        
        /// <summary>
        /// The requested count is first passed through BlockOffset with 8 as its second argument.
        /// The array is resized only when that result exceeds the current capacity, so the array
        /// never shrinks and Array.Resize keeps existing entries.
        /// </summary>
        internal void SetCapacity(int Value)
        {
            Value = edbcommon.Units.edbcommon.BlockOffset(Value, 8);
            if (Value > FCapacity)
            {
                Array.Resize(ref this.FObjects, Value);
                FCapacity = Value;
            }
        }
        
        /// <summary>
        /// Guarded by Disposed_, so a second call does nothing. Objects still on the stack are
        /// freed, not just dropped.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                FreeObjects();
                Disposed_ = true;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int Count
        {
            get
            {
                int GetCount;
                GetCount = FCount;
                return GetCount;
            }
        }
        
        /// <summary>
        /// The count is raised before SetCapacity so the array is sized for the new entry. Example:
        /// pushing onto an empty stack makes FCount 1, asks for capacity 1 and stores at index 0.
        /// </summary>
        public void Push(object Value)
        {
            FCount++;
            SetCapacity(FCount);
            this.FObjects[FCount - (int)1] = Value;
        }
        
        /// <summary>
        /// On an empty stack, Pop returns null and changes nothing, so a pushed null cannot be told
        /// apart from an empty stack. The popped slot is set to null so the array no longer holds a
        /// reference that FreeObjects would later free.
        /// </summary>
        public object Pop()
        {
            object Result;
            
            Result = null;
            if (FCount > 0)
            {
                Result = this.FObjects[FCount - (int)1];
                this.FObjects[FCount - (int)1] = null;
                FCount--;
            }
            return Result;
        }
        
        /// <summary>
        /// Free and the members below it hand the call to TObjectHelper, passing this instance or
        /// the given cu.
        /// </summary>
        public void Free()
        {
            TObjectHelper.Free(this);
        }
        
        [return: TAliasType(typeof(Borland.Delphi.g))]
        public Borland.Delphi.g ClassType()
        {
            return TObjectHelper.ClassType(this);
        }
        
        [TMethodAttribute(4u)]
        public static string ClassName(cu Self)
        {
            return TObjectHelper.ClassName(Self);
        }
        
        [TMethodAttribute(4u)]
        public static bool ClassNameIs(cu Self, [In]string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }
        
        [TMethodAttribute(4u)]
        [return: TAliasType(typeof(Borland.Delphi.g))]
        public static Borland.Delphi.g ClassParent(cu Self)
        {
            return TObjectHelper.ClassParent(Self);
        }
        
        [TMethodAttribute(4u)]
        public static System.Type ClassInfo(cu Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }
        
        [TMethodAttribute(4u)]
        public static bool InheritsFrom(cu Self, Borland.Delphi.g AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        [TMethodAttribute(4u)]
        public static System.Reflection.MemberInfo MethodAddress(cu Self, [In]string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }
        
        [TMethodAttribute(4u)]
        public static string MethodName(cu Self, System.Reflection.MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }
        
        public object FieldAddress([In]string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }
        
        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }
        
        /// <summary>
        /// Runs the edbcommon unit's class constructor before any TEDBObjectStack member is used.
        /// </summary>
        static TEDBObjectStack()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommon.Units.edbcommon).TypeHandle);
        }
        
    }
}
