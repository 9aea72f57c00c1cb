/*
 * Holds one fixed-size block of a table file in memory. The raw bytes sit in a memory stream sized
 * by the owning manager, and the only field parsed from them here is the 4-byte next-block number.
 * Read copies bytes from a file stream into the raw stream unless the buffer is in use, modified
 * or flagged to skip. CheckLoad then parses the header lazily through Load, and Write serializes
 * the header back through Save before copying the bytes out. Subclasses can extend the header by
 * overriding GetHeaderSize, Load and Save.
 */
using System;
using System.ComponentModel;

namespace edblocal
{
    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBTableFileBuffer : System.IDisposable
    {
        /// <summary>
        /// Supplies BufferSize and RawStreamSize. The constructor dereferences it, so it must be
        /// set before the raw stream is created.
        /// </summary>
        internal TEDBTableFileManager FTableFileManager;
        internal edbcommon.TEDBMemoryStream FRawStream;
        internal bool FModified;
        internal int FUseCount;
        internal bool FWriteFlag;
        internal bool FReadFlag;
        internal bool FLoadFlag;
        internal int FNumber;
        /// <summary>
        /// Only FNextNumber is written by Save. Changing it through SetNextNumber marks the buffer
        /// modified.
        /// </summary>
        internal int FNextNumber;
        internal TEDBTableFileBuffer FNextBuffer;
        internal TEDBTableFileBuffer FPrevBuffer;
        /// <summary>
        /// Leaves FModified alone, because Number is not part of the saved header.
        /// </summary>
        internal void SetNumber(int Value)
        {
            FNumber = Value;
        }

        internal void SetNextNumber(int Value)
        {
            // Assigning the current value leaves Modified unchanged, so a later Read still
            // refreshes this buffer from the file instead of skipping it.
            if (Value != FNextNumber) 
            {
                FNextNumber = Value;
                FModified = true;
            }
        }




        /// <summary>
        /// Four bytes matches the single integer Save writes. An override that writes more header
        /// fields should return the larger total.
        /// </summary>
        protected internal virtual int GetHeaderSize()
        {
            int result = 4;
            return result;
        }

        /// <summary>
        /// Copies BufferSize bytes from the current position of Stream into the raw stream.
        /// </summary>
        protected internal virtual void ReadRawStream(edbcommon.TEDBMemoryStream Stream)
        {
            FRawStream.LoadFromStream(Stream, TableFileManager.BufferSize);
        }

        protected internal virtual void WriteRawStream(edbcommon.TEDBMemoryStream Stream)
        {
            FRawStream.SaveToStream(Stream, TableFileManager.BufferSize);
        }




        /// <summary>
        /// The raw stream is pre-sized to the manager's RawStreamSize, so Owner must not be null.
        /// </summary>
        public TEDBTableFileBuffer(TEDBTableFileManager Owner)
        {
            FTableFileManager = Owner;
            
            FRawStream = new edbcommon.TEDBMemoryStream();
            FRawStream.Size = FTableFileManager.RawStreamSize;
        }

        protected internal bool Disposed_ = false;
        virtual public void Dispose() 
        {
          // The guard makes repeated Dispose calls do nothing after the first.
          if(!Disposed_)
          {
                // FreeAndNil takes a ref object, so the field goes through a local and the result
                // is assigned back to FRawStream.
                System.Object obj = FRawStream;
                edbcommon.Units.edbcommon.FreeAndNil(ref obj);
                FRawStream = obj as edbcommon.TEDBMemoryStream;


            Disposed_ = true;
          }
        }



        [Browsable(false)]
        public TEDBTableFileManager TableFileManager { get { TEDBTableFileManager result = FTableFileManager; return result; } set { FTableFileManager = value; } }

        [Browsable(false)]
        public edbcommon.TEDBMemoryStream RawStream { get { edbcommon.TEDBMemoryStream result = FRawStream; return result; } }

        [Browsable(false)]
        public bool Modified { get { Boolean result = FModified; return result; } set { FModified = value; } }

        [Browsable(false)]
        public int UseCount { get { Int32 result = FUseCount; return result; } }

        [Browsable(false)]
        public bool WriteFlag { get { Boolean result = FWriteFlag; return result; } set { FWriteFlag = value; } }

        [Browsable(false)]
        public bool ReadFlag { get { Boolean result = FReadFlag; return result; } set { FReadFlag = value; } }

        [Browsable(false)]
        public bool LoadFlag { get { Boolean result = FLoadFlag; return result; } set { FLoadFlag = value; } }

        [Browsable(false)]
        public TEDBTableFileBuffer NextBuffer { get { TEDBTableFileBuffer result = FNextBuffer; return result; } set { FNextBuffer = value; } }

        [Browsable(false)]
        public TEDBTableFileBuffer PrevBuffer { get { TEDBTableFileBuffer result = FPrevBuffer; return result; } set { FPrevBuffer = value; } }

        [Browsable(false)]
        public int Number { get { Int32 result = FNumber; return result; } set { SetNumber(value); } }

        [Browsable(false)]
        public int NextNumber { get { Int32 result = FNextNumber; return result; } set { SetNextNumber(value); } }

        [Browsable(false)]
        public int HeaderSize { get { Int32 result = GetHeaderSize(); return result; } }



        /// <summary>
        /// Copies the numbers, the modified state and the stream content. Use count, flags and the
        /// Next/Prev links keep this buffer's own values.
        /// </summary>
        public virtual void Assign(TEDBTableFileBuffer FromBuffer)
        {
            FModified = FromBuffer.FModified;
            FNumber = FromBuffer.FNumber;
            FNextNumber = FromBuffer.FNextNumber;
            FRawStream.LoadFromStream(FromBuffer.FRawStream, 0);
        }



        /// <summary>
        /// Only Number and NextNumber are compared; raw bytes and flags are ignored, so buffers
        /// with different content can still compare equal.
        /// </summary>
        public virtual bool Compare(TEDBTableFileBuffer BufferToCompare)
        {
            bool result = true;
            
            if (FNumber != BufferToCompare.FNumber || FNextNumber != BufferToCompare.FNextNumber)
            {
                result = false;
            }
            
            return result;
        }

        public virtual void Read(edbcommon.TEDBMemoryStream Stream)
        {
            // A buffer that is in use, modified or flagged keeps its contents. The stream is still
            // advanced by BufferSize, so the next buffer read from the same stream lines up.
            // ReadFlag is cleared, so that flag skips only one read.
            if (UseCount > 0 || Modified || FReadFlag)
            {
                Stream.Seek(TableFileManager.BufferSize, edbcommon.TEDBStreamOrigin.soCurrent);
                
                if (FReadFlag) 
                {
                    FReadFlag = false;
                }
            }
            else 
            {
                // Position goes back to 0 so Load reads the header from the start. Clearing
                // LoadFlag makes the next CheckLoad parse the new bytes.
                ReadRawStream(Stream);
                FRawStream.Position = 0;
                
                FLoadFlag = false;
            }
            
        }

        public virtual void Write(edbcommon.TEDBMemoryStream Stream)
        {
            // Rewinding first makes Save overwrite the header at the front of the raw bytes.
            // WriteRawStream then copies the whole BufferSize block out. Save clears Modified and
            // this method clears WriteFlag.
            FRawStream.Position = 0;
            Save(FRawStream);
            
            WriteRawStream(Stream);
            
            FWriteFlag = false;
        }

        /// <summary>
        /// Writes 4 bytes at the stream's current position, matching the base GetHeaderSize. An
        /// override that adds fields must keep its Load in the same order.
        /// </summary>
        public virtual void Save(edbcommon.TEDBMemoryStream Stream)
        {
            Stream.WriteInteger(FNextNumber);
            
            FModified = false;
        }

        public virtual void Load(edbcommon.TEDBMemoryStream Stream)
        {
            // Reads from the current position. CheckLoad relies on Read having left the raw stream
            // at position 0.
            FNextNumber = Stream.ReadInteger();
            FModified = false;
        }

        public void CheckLoad()
        {
            // Example: after Read, LoadFlag is false, so the first CheckLoad runs Load and sets it
            // true. Later calls do nothing until the next Read clears it.
            if (!FLoadFlag)
            {
                Load(FRawStream);
                
                FLoadFlag = true;
            }
            
        }

        /// <summary>
        /// LoadFlag is set true so CheckLoad will not parse stale raw bytes over these fresh
        /// values.
        /// </summary>
        public virtual void Initialize()
        {
            FNextNumber = 0;
            FReadFlag = false;
            FWriteFlag = false;
            FLoadFlag = true;
            Modified = false;
        }

        /// <summary>
        /// While UseCount is above zero, Read leaves the buffer untouched.
        /// </summary>
        public void IncUseCount()
        {
            FUseCount++;
        }

        public void DecUseCount()
        {
            // Clamped at zero, so an unmatched DecUseCount cannot make the count negative.
            if (FUseCount > 0)
            {
                FUseCount--;
            }
            
        }


        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class me : Borland.Delphi.g
        {
            public static TEDBTableFileBuffer.me aeo;
            public me()
            {
                FInstanceTypeHandle = typeof(TEDBTableFileBuffer).TypeHandle;
            }
            /// <summary>
            /// Creates the shared aeo instance and forces the outer class's static constructor to
            /// run.
            /// </summary>
            static me()
            {
                aeo = new TEDBTableFileBuffer.me();

                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTableFileBuffer).TypeHandle);
            }
            /// <summary>
            /// Builds a buffer through the public constructor, so Owner must be non-null here as
            /// well.
            /// </summary>
            public virtual System.Object sp(TEDBTableFileManager Owner) { System.Object result = new TEDBTableFileBuffer(Owner); return result; }
            public virtual System.Object sp() { System.Object result = new TEDBTableFileBuffer(); return result; }
        }



        /// <summary>
        /// Delegates to the helper rather than calling Dispose directly.
        /// </summary>
        public void Free()
        {
         Borland.Delphi.TObjectHelper.Free(this);
        }

        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        public Borland.Delphi.g ClassType()
        {
            Borland.Delphi.g result = Borland.Delphi.TObjectHelper.ClassType(this);
            return result;
        }

        [Borland.Delphi.TMethodAttribute(4u)]
        public static System.String ClassName(TEDBTableFileBuffer.me Self)
        {
         System.String result = Borland.Delphi.TObjectHelper.ClassName(Self);
         return result;
        }

        [Borland.Delphi.TMethodAttribute(4u)]
        public static System.Boolean ClassNameIs(TEDBTableFileBuffer.me Self, [System.Runtime.InteropServices.In()] System.String Name)
        {
         System.Boolean result = Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
         return result;
        }

        [Borland.Delphi.TMethodAttribute(4u)]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        public static Borland.Delphi.g ClassParent(TEDBTableFileBuffer.me Self)
        {
            Borland.Delphi.g result = Borland.Delphi.TObjectHelper.ClassParent(Self);
            return result;
        }

        [Borland.Delphi.TMethodAttribute(4u)]
        public static System.Type ClassInfo(TEDBTableFileBuffer.me Self)
        {
         System.Type result = Borland.Delphi.TObjectHelper.ClassInfo(Self);
         return result;
        }

        [Borland.Delphi.TMethodAttribute(4u)]
        public static System.Boolean InheritsFrom(TEDBTableFileBuffer.me Self, Borland.Delphi.g AClass)
        {
         System.Boolean result = Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
         return result;
        }

        [Borland.Delphi.TMethodAttribute(4u)]
        public static System.Reflection.MemberInfo MethodAddress(TEDBTableFileBuffer.me Self, [System.Runtime.InteropServices.In()] System.String AName)
        {
         System.Reflection.MemberInfo result = Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
         return result;
        }

        [Borland.Delphi.TMethodAttribute(4u)]
        public static System.String MethodName(TEDBTableFileBuffer.me Self, System.Reflection.MemberInfo ACode)
        {
         System.String result = Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
         return result;
        }

        public System.Object FieldAddress([System.Runtime.InteropServices.In()] System.String AName)
        {
         System.Object result = Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
         return result;
        }

        public void Dispatch(ref System.Object Message)
        {
         Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Runs the unit class constructor of edblocal.Units.edblocal before this type is first
        /// used.
        /// </summary>
        static TEDBTableFileBuffer()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
        }

        public TEDBTableFileBuffer() { }
    }
}
