/*
 * Builds the message for each request and reply exchanged through the comms manager, and holds the
 * data recorded for one traced call. A TEDBCommsRequest owns three streams: a write stream, a read
 * stream and a scratch stream. Callers call StartWriting, fill Stream, then call FinishWriting,
 * which picks a compression level, compresses the body stored after offset 32, writes the header
 * and encrypts when required. Once the read stream holds a reply, StartReading decrypts it, trims
 * it, decompresses it and leaves Position at the body start, and it may adopt the peer's
 * compression level. State decides which stream Stream returns, and TEDBCommsTrace carries the
 * values of one traced call and can copy, compare, save and load them.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Whether a request is being written (before it is sent) or read (after the reply came in);
	/// the request's Stream is the write or the read stream accordingly.
	/// </summary>
	public enum TEDBCommsManagerState : byte
	{
		cmWriting = 0,
		cmReading
	}

	/// <summary>
	/// Receives the shared trace object filled by TraceRequest and TraceReply; a handler that keeps
	/// the values must copy them.
	/// </summary>
	public delegate void TEDBCommsTraceEvent(TEDBCommsTrace Trace);

	/// <summary>
	/// Message buffers for an exchange: StartWriting resets the write stream each time, and
	/// StartReading rewrites the read stream in place, so one instance can go through several write
	/// and read cycles.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbcommsmgr")]
	public class TEDBCommsRequest : IDisposable
	{
		internal TEDBCommsManager FCommsManager;
		internal TEDBCommsManagerState FState;
		/// <summary>
		/// Requested compression level. FinishWriting may send a lower level for small bodies, and
		/// StartReading replaces it with the peer's requested level when the manager uses adaptive
		/// compression.
		/// </summary>
		internal int FCompression;
		internal TEDBCommsMemoryStream FWriteStream;
		internal TEDBCommsMemoryStream FReadStream;
		/// <summary>
		/// Scratch buffer shared by FinishWriting and StartReading; both empty it in a finally
		/// block, so it holds no data between calls.
		/// </summary>
		internal TEDBMemoryStream FCompressStream;
		internal UInt32 FElapsedTime;
		/// <summary>
		/// Maps FState to its stream. The default branch returns null only for a byte value outside
		/// the two enum members.
		/// </summary>
		internal TEDBCommsMemoryStream GetStream()
		{
			TEDBCommsMemoryStream _T43;
			switch (FState)
			{
				case TEDBCommsManagerState.cmWriting:
				{
					_T43 = FWriteStream;
					break;
				}
				case TEDBCommsManagerState.cmReading:
				{
					_T43 = FReadStream;
					break;
				}
				default:
				{
					_T43 = null;
					break;
				}
			}
			return _T43;
		}

		protected internal TEDBCommsMemoryStream ReadStream
		{
			get
			{
				TEDBCommsMemoryStream Result;
				try
				{
					Result = FReadStream;
					return Result;
				}
				finally
				{
				}
			}
		}

		protected internal TEDBCommsMemoryStream WriteStream
		{
			get
			{
				TEDBCommsMemoryStream Result;
				try
				{
					Result = FWriteStream;
					return Result;
				}
				finally
				{
				}
			}
		}

		/// <summary>
		/// Starts in the writing state with both streams reset and compression at level 0, so
		/// FinishWriting sends an uncompressed body until Compression is set.
		/// </summary>
		public TEDBCommsRequest(TEDBCommsManager CommsManagerToUse)
		{
			FCommsManager = CommsManagerToUse;
			FState = TEDBCommsManagerState.cmWriting;
			FWriteStream = new TEDBCommsMemoryStream(FCommsManager);
			FWriteStream.Reset();
			FReadStream = new TEDBCommsMemoryStream(FCommsManager);
			FReadStream.Reset();
			FCompressStream = new TEDBMemoryStream(-1);
			FCompressStream.BlockSize = 8192;
			FCompression = 0;
		}
		protected internal bool Disposed_;
		/// <summary>
		/// Frees the scratch, write and read streams once; Disposed_ makes later calls do nothing.
		/// Each field goes through an Object temporary because FreeAndNil takes a ref Object, and
		/// whatever is left there is cast back into the field.
		/// </summary>
		public virtual void Dispose()
		{
			Object _TmpObjA;
			Object _TmpObjB;
			Object _TmpObjC;
			if (!Disposed_)
			{
				_TmpObjA = FCompressStream;
				edbcommon.FreeAndNil(ref _TmpObjA);
				FCompressStream = _TmpObjA as TEDBMemoryStream;
				_TmpObjB = FWriteStream;
				edbcommon.FreeAndNil(ref _TmpObjB);
				FWriteStream = _TmpObjB as TEDBCommsMemoryStream;
				_TmpObjC = FReadStream;
				edbcommon.FreeAndNil(ref _TmpObjC);
				FReadStream = _TmpObjC as TEDBCommsMemoryStream;
				Disposed_ = true;
			}
		}

		[Browsable(false)]
		public int Compression
		{
			get
			{
				int Result;
				try
				{
					Result = FCompression;
					return Result;
				}
				finally
				{
				}
			}
			set
			{
				try
				{
					FCompression = value;
				}
				finally
				{
				}
			}
		}

		[Browsable(false)]
		public TEDBCommsManagerState State
		{
			get
			{
				TEDBCommsManagerState Result;
				try
				{
					Result = FState;
					return Result;
				}
				finally
				{
				}
			}
		}

		[Browsable(false)]
		public TEDBCommsMemoryStream Stream
		{
			get
			{
				TEDBCommsMemoryStream Result;
				try
				{
					Result = GetStream();
					return Result;
				}
				finally
				{
				}
			}
		}

		[Browsable(false)]
		public UInt32 ElapsedTime
		{
			get
			{
				UInt32 Result;
				try
				{
					Result = FElapsedTime;
					return Result;
				}
				finally
				{
				}
			}
			set
			{
				try
				{
					FElapsedTime = value;
				}
				finally
				{
				}
			}
		}

		/// <summary>
		/// Switches to writing, clears the write stream, stores the function code and moves to
		/// offset 32, where the body begins. Offsets 0 to 31 stay outside the body for the header
		/// that FinishWriting writes.
		/// </summary>
		public void StartWriting(int NewCode)
		{
			TEDBCommsMemoryStream CommsStream;
			try
			{
				FState = TEDBCommsManagerState.cmWriting;
				CommsStream = FWriteStream;
				CommsStream.Reset();
				CommsStream.Code = NewCode;
				CommsStream.Position = 32;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Must follow the body writes begun by StartWriting. Level 0 stays 0. With compression on,
		/// bodies of up to 16 bytes go uncompressed, bodies of up to 1024 bytes use level 1, and
		/// larger ones use the requested level.
		/// </summary>
		public void FinishWriting()
		{
			int NewCompression;
			try
			{
				try
				{
					if (FCompression != 0)
					{
						if (FWriteStream.BodySize <= 16)
						{
							NewCompression = 0;
						}
						else
						{
							if (FWriteStream.BodySize <= 1024)
							{
								NewCompression = 1;
							}
							else
							{
								NewCompression = FCompression;
							}
						}
					}
					else
					{
						NewCompression = FCompression;
					}
					// When the sent level differs from the requested one, both are packed as
					// requested*10+sent. Requested 6 with a 500-byte body gives 61, and with a
					// 10-byte body gives 60, so StartReading can recover both digits.
					if (NewCompression != FCompression)
					{
						FWriteStream.Compression = FCompression*10 + NewCompression;
					}
					else
					{
						FWriteStream.Compression = NewCompression;
					}
					// An uncompressed body stays in place, so only the header is written.
					if (NewCompression == 0)
					{
						FWriteStream.WriteHeader();
					}
					else
					{
						TEDBCommsMemoryStream CommsStream;
						TEDBMemoryStream CompressStream;
						TEDBCompressionManager CompressionManager;
						try
						{
							CommsStream = FWriteStream;
							CompressStream = FCompressStream;
							// Empties the scratch buffer and gives it a capacity equal to the
							// whole message before the compressed output is written into it.
							CompressStream.Size = 0;
							CompressStream.Capacity = (int)FWriteStream.Size;
							// The compressor receives the write stream positioned at the body
							// start.
							CommsStream.Position = 32;
							CompressionManager = CommsStream.FCommsManager.CompressionManager;
							CompressionManager.CompressionLevel = NewCompression;
							CompressionManager.Compress(FWriteStream, FCompressStream);
							try
							{
								// Resizes the message to the 32-byte header area plus the
								// compressed body and copies the compressed bytes in at offset 32.
								// The header is written last, after Size and Compression hold
								// their final values.
								CommsStream.Size = 32+FCompressStream.Size;
								CommsStream.Position = 32;
								FCompressStream.Position = 0;
								CommsStream.CopyFromStream(FCompressStream, 0);
								CommsStream.WriteHeader();
							}
							finally
							{
								// Runs even if the copy fails, which leaves the scratch buffer
								// empty for the next call.
								FCompressStream.Size = 0;
							}
						}
						finally
						{
						}
					}
					// Encryption runs after compression, so the reader must decrypt before it
					// decompresses. It is skipped while the connection is initializing. Otherwise
					// it applies when the manager is encrypted or when the code is one of the
					// three listed here.
					if (!FCommsManager.InitializingConnection)
					{
						if ((FCommsManager.Encrypted||FWriteStream.Code == 3)||FWriteStream.Code == 9998||FWriteStream.Code == 9000)
						{
							FWriteStream.EncryptBody();
						}
					}
				}
				finally
				{
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// Call once the read stream holds a reply. Uses the same encryption test as FinishWriting
		/// to undo encryption, sets Size to UnalignedSize, decompresses when needed and leaves
		/// Position at 32 for reading the body.
		/// </summary>
		public void StartReading()
		{
			int DecompressionLevel;
			try
			{
				try
				{
					FState = TEDBCommsManagerState.cmReading;
					if (!FCommsManager.InitializingConnection)
					{
						if ((FCommsManager.Encrypted||FReadStream.Code == 3)||FReadStream.Code == 9998||FReadStream.Code == 9000)
						{
							FReadStream.DecryptBody();
						}
					}
					FReadStream.Size = FReadStream.UnalignedSize;
					TEDBCommsMemoryStream CommsStream;
					// Values above 9 carry two digits. For 61, decompression uses level 1 and,
					// with adaptive compression on, the requested level becomes 6; for 60 the
					// level is 0, so the body is used as received.
					if (FReadStream.Compression > 9)
					{
						DecompressionLevel = FReadStream.Compression%10;
					}
					else
					{
						DecompressionLevel = FReadStream.Compression;
					}
					// With adaptive compression, the next FinishWriting on this request uses the
					// level the peer asked for instead of the level set locally.
					if (FCommsManager.AdaptiveCompression)
					{
						if (FReadStream.Compression > 9)
						{
							FCompression = FReadStream.Compression/10;
						}
						else
						{
							FCompression = FReadStream.Compression;
						}
					}
					if (DecompressionLevel != 0)
					{
						TEDBMemoryStream CompressStream;
						try
						{
							CommsStream = FReadStream;
							CompressStream = FCompressStream;
							CompressStream.Size = 0;
							CompressStream.Capacity = (int)FReadStream.Size;
							CommsStream.Position = 32;
							CommsStream.FCommsManager.CompressionManager.Decompress(FReadStream, FCompressStream);
							try
							{
								// The decompressed body replaces the compressed one after the
								// 32-byte header area, which this copy leaves unchanged.
								CommsStream.Size = 32+FCompressStream.Size;
								CommsStream.Position = 32;
								FCompressStream.Position = 0;
								CommsStream.CopyFromStream(FCompressStream, 0);
							}
							finally
							{
								FCompressStream.Size = 0;
							}
						}
						finally
						{
						}
					}
					// Set on both paths so that readers always start at the body.
					FReadStream.Position = 32;
				}
				finally
				{
				}
			}
			finally
			{
			}
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(g))]
		public g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(4)]
		public static string ClassName(TEDBCommsRequestClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4)]
		public static bool ClassNameIs(TEDBCommsRequestClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4)]
		[return: TAliasType(typeof(g))]
		public static g ClassParent(TEDBCommsRequestClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(4)]
		public static Type ClassInfo(TEDBCommsRequestClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(4)]
		public static bool InheritsFrom(TEDBCommsRequestClass Self, g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4)]
		public static System.Reflection.MemberInfo MethodAddress(TEDBCommsRequestClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4)]
		public static string MethodName(TEDBCommsRequestClass Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public Object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref Object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		/// <summary>
		/// Runs the edbcommsmgr type's class constructor before this type is first used.
		/// </summary>
		static TEDBCommsRequest()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommsmgr).TypeHandle);
		}

		/// <summary>
		/// Class-reference type for TEDBCommsRequest. Its static constructor stores an instance in
		/// Instance, and xg constructs a request bound to the given manager.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class TEDBCommsRequestClass : g
		{
			public static TEDBCommsRequestClass Instance;
			public TEDBCommsRequestClass()
			{
				FInstanceTypeHandle = typeof(TEDBCommsRequest).TypeHandle;
			}

			static TEDBCommsRequestClass()
			{
				Instance = new TEDBCommsRequestClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCommsRequest).TypeHandle);
			}

			public virtual Object xg(TEDBCommsManager CommsManagerToUse)
			{
				Object Result = new TEDBCommsRequest(CommsManagerToUse);
				return Result;
			}
		}
	}
	/// <summary>
	/// Holds the values of one traced exchange. The setters are protected internal, so code outside
	/// the assembly reads the values only through the getter properties.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbcommsmgr")]
	public class TEDBCommsTrace
	{
		internal Int64 FDateTime;
		internal UInt32 FElapsedTime;
		internal int FCompression;
		internal int FFunctionCode;
		internal int FResultCode;
		internal int FSize;
		internal string FInfo;
		/// <summary>
		/// Looks up the name for FFunctionCode on each read; no name is cached.
		/// </summary>
		internal string GetFunctionName()
		{
			string Result;
			try
			{
				Result = edbfunc.GetFunctionNameForCode(FFunctionCode);
				return Result;
			}
			finally
			{
			}
		}

		protected internal void SetDateTime(Int64 Value)
		{
			try
			{
				FDateTime = Value;
			}
			finally
			{
			}
		}

		protected internal void SetElapsedTime(UInt32 Value)
		{
			try
			{
				FElapsedTime = Value;
			}
			finally
			{
			}
		}

		protected internal void SetCompression(int Value)
		{
			try
			{
				FCompression = Value;
			}
			finally
			{
			}
		}

		protected internal void SetFunctionCode(int Value)
		{
			try
			{
				FFunctionCode = Value;
			}
			finally
			{
			}
		}

		protected internal void SetResultCode(int Value)
		{
			try
			{
				FResultCode = Value;
			}
			finally
			{
			}
		}

		protected internal void SetSize(int Value)
		{
			try
			{
				FSize = Value;
			}
			finally
			{
			}
		}

		protected internal void SetInfo([In] string Value)
		{
			try
			{
				FInfo = Value;
			}
			finally
			{
			}
		}

		[Browsable(false)]
		public Int64 DateTime
		{
			get
			{
				Int64 Result;
				try
				{
					Result = FDateTime;
					return Result;
				}
				finally
				{
				}
			}
		}

		[Browsable(false)]
		public UInt32 ElapsedTime
		{
			get
			{
				UInt32 Result;
				try
				{
					Result = FElapsedTime;
					return Result;
				}
				finally
				{
				}
			}
		}

		[Browsable(false)]
		public int Compression
		{
			get
			{
				int Result;
				try
				{
					Result = FCompression;
					return Result;
				}
				finally
				{
				}
			}
		}

		[Browsable(false)]
		public int FunctionCode
		{
			get
			{
				int Result;
				try
				{
					Result = FFunctionCode;
					return Result;
				}
				finally
				{
				}
			}
		}

		[Browsable(false)]
		public string FunctionName
		{
			get
			{
				string Result;
				try
				{
					Result = GetFunctionName();
					return Result;
				}
				finally
				{
				}
			}
		}

		[Browsable(false)]
		public int ResultCode
		{
			get
			{
				int Result;
				try
				{
					Result = FResultCode;
					return Result;
				}
				finally
				{
				}
			}
		}

		[Browsable(false)]
		public int Size
		{
			get
			{
				int Result;
				try
				{
					Result = FSize;
					return Result;
				}
				finally
				{
				}
			}
		}

		[Browsable(false)]
		public string Info
		{
			get
			{
				string Result;
				try
				{
					Result = FInfo;
					return Result;
				}
				finally
				{
				}
			}
		}

		/// <summary>
		/// Copies every field, Info included, so that a handler can keep the values of a shared
		/// trace object.
		/// </summary>
		public virtual void Assign(TEDBCommsTrace FromTrace)
		{
			try
			{
				FDateTime = FromTrace.FDateTime;
				FElapsedTime = FromTrace.FElapsedTime;
				FCompression = FromTrace.FCompression;
				FFunctionCode = FromTrace.FFunctionCode;
				FResultCode = FromTrace.FResultCode;
				FSize = FromTrace.FSize;
				FInfo = FromTrace.FInfo;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Compares every field except Info, so two traces that differ only in their text count as
		/// equal.
		/// </summary>
		public virtual bool Compare(TEDBCommsTrace TraceToCompare)
		{
			bool Result;
			try
			{
				Result = true;
				if (FDateTime != TraceToCompare.FDateTime ||
					FElapsedTime != TraceToCompare.FElapsedTime ||
					FCompression != TraceToCompare.FCompression ||
					FFunctionCode != TraceToCompare.FFunctionCode ||
					FResultCode != TraceToCompare.FResultCode ||
					FSize != TraceToCompare.FSize)
				{
					Result = false;
				}
				return Result;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Writes the fields in a fixed order that Load reads back in the same order: one 64-bit
		/// value, five ints, then the string. ElapsedTime is cast to int here and back to uint in
		/// Load, so values above Int32.MaxValue round-trip when the code runs unchecked.
		/// </summary>
		public virtual void Save(TEDBMemoryStream Stream)
		{
			try
			{
				Stream.WriteLargeInt(FDateTime);
				Stream.WriteInteger((int)FElapsedTime);
				Stream.WriteInteger(FCompression);
				Stream.WriteInteger(FFunctionCode);
				Stream.WriteInteger(FResultCode);
				Stream.WriteInteger(FSize);
				Stream.WriteString(FInfo, 0, false, 0);
			}
			finally
			{
			}
		}

		public virtual void Load(TEDBMemoryStream Stream)
		{
			try
			{
				FDateTime = Stream.ReadLargeInt();
				FElapsedTime = (uint)Stream.ReadInteger();
				FCompression = Stream.ReadInteger();
				FFunctionCode = Stream.ReadInteger();
				FResultCode = Stream.ReadInteger();
				FSize = Stream.ReadInteger();
				Stream.ReadString(ref FInfo, false, 0);
			}
			finally
			{
			}
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(g))]
		public g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(4)]
		public static string ClassName(TEDBCommsTraceClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4)]
		public static bool ClassNameIs(TEDBCommsTraceClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4)]
		[return: TAliasType(typeof(g))]
		public static g ClassParent(TEDBCommsTraceClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(4)]
		public static Type ClassInfo(TEDBCommsTraceClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(4)]
		public static bool InheritsFrom(TEDBCommsTraceClass Self, g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4)]
		public static System.Reflection.MemberInfo MethodAddress(TEDBCommsTraceClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4)]
		public static string MethodName(TEDBCommsTraceClass Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public Object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref Object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		static TEDBCommsTrace()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommsmgr).TypeHandle);
		}

		public TEDBCommsTrace()
		{
		}

		/// <summary>
		/// Class-reference type for TEDBCommsTrace. Its static constructor stores an instance in
		/// Instance, and xg constructs a new, empty trace.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class TEDBCommsTraceClass : g
		{
			public static TEDBCommsTraceClass Instance;
			public TEDBCommsTraceClass()
			{
				FInstanceTypeHandle = typeof(TEDBCommsTrace).TypeHandle;
			}

			static TEDBCommsTraceClass()
			{
				Instance = new TEDBCommsTraceClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCommsTrace).TypeHandle);
			}

			public virtual Object xg()
			{
				Object Result = new TEDBCommsTrace();
				return Result;
			}
		}
	}
}
