/*
 * Holds one byte-range lock on a file as a start offset, an inclusive end offset and a length.
 * TEDBFile.Lock fills all three, with EndOffset = BeginOffset + ByteLength - 1, and keeps these
 * objects in its ordered lock list. Unlock and FreeLocks free them. The nested cv class creates
 * instances and keeps a shared cv in vi, and the other members forward to TObjectHelper.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace edbfilemgr
{
    [TUnitName("edbfilemgr")]
    public class TEDBFileLock
    {
        /// <summary>
        /// Companion class for TEDBFileLock: sp returns a new lock with all offsets at 0, and the
        /// instance constructor records the lock type's handle.
        /// </summary>
        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class cv : Borland.Delphi.g
        {
            public virtual object sp()
            {
                return new TEDBFileLock();
            }
            
            /// <summary>
            /// Fills the shared vi, then forces TEDBFileLock's own static constructor to run.
            /// </summary>
            static cv()
            {
                vi = new TEDBFileLock.cv();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBFileLock).TypeHandle);
            }
            
            public
            cv() : base()
            {
                FInstanceTypeHandle = typeof(TEDBFileLock).TypeHandle;
            }
            
            public static TEDBFileLock.cv vi;
            
        }
        
        /// <summary>
        /// First locked byte, used by TEDBFile's range checks against the next lock in the list.
        /// </summary>
        internal long FBeginOffset;
        /// <summary>
        /// Last locked byte, inclusive, so a lock of length 1 has equal begin and end. TEDBFile
        /// compares a new Offset against the previous lock's end with &lt;=.
        /// </summary>
        internal long FEndOffset;
        /// <summary>
        /// Stored as given by TEDBFile.Lock. The overlap checks there use the offsets, not this
        /// value.
        /// </summary>
        internal long FByteLength;
        
        [System.ComponentModel.Browsable(false)]
        public long BeginOffset
        {
            get
            {
                long GetBeginOffset;
                GetBeginOffset = FBeginOffset;
                return GetBeginOffset;
            }
            set
            {
                FBeginOffset = value;
            }
        }
        
        /// <summary>
        /// Plain field access. Nothing here keeps EndOffset consistent with BeginOffset and
        /// ByteLength, so callers setting one must set the others.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public long EndOffset
        {
            get
            {
                long GetEndOffset;
                GetEndOffset = FEndOffset;
                return GetEndOffset;
            }
            set
            {
                FEndOffset = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public long ByteLength
        {
            get
            {
                long GetByteLength;
                GetByteLength = FByteLength;
                return GetByteLength;
            }
            set
            {
                FByteLength = value;
            }
        }
        
        /// <summary>
        /// Free and the members below it hand the call to TObjectHelper, passing this instance or
        /// the given cv.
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
        public static string ClassName(cv Self)
        {
            return TObjectHelper.ClassName(Self);
        }
        
        [TMethodAttribute(4u)]
        public static bool ClassNameIs(cv Self, [In]string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }
        
        [TMethodAttribute(4u)]
        [return: TAliasType(typeof(Borland.Delphi.g))]
        public static Borland.Delphi.g ClassParent(cv Self)
        {
            return TObjectHelper.ClassParent(Self);
        }
        
        [TMethodAttribute(4u)]
        public static System.Type ClassInfo(cv Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }
        
        [TMethodAttribute(4u)]
        public static bool InheritsFrom(cv Self, Borland.Delphi.g AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        [TMethodAttribute(4u)]
        public static System.Reflection.MemberInfo MethodAddress(cv Self, [In]string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }
        
        [TMethodAttribute(4u)]
        public static string MethodName(cv Self, System.Reflection.MemberInfo ACode)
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
        /// Runs the edbfilemgr unit's class constructor before any TEDBFileLock member is used.
        /// </summary>
        static TEDBFileLock()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbfilemgr.Units.edbfilemgr).TypeHandle);
        }
        
    }
}
