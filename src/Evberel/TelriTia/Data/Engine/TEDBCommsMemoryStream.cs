/*
 * Builds and reads framed messages in memory for the comms manager, with a 32-byte header in front
 * of the message body. On send, the body is written after the header area, WriteHeader stamps the
 * header and EncryptBody scrambles only the bytes after it. On receive, ReadHeader checks the
 * signature and size before DecryptBody runs. Reset returns the stream to an empty frame so it can
 * be reused.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbcommsmgr")]
	public class TEDBCommsMemoryStream : TEDBMemoryStream
	{
		#region fields
		/// <summary>
		/// Supplies the character set, signature digest and encryption password digest in the
		/// constructor, and the signature check in ReadHeader.
		/// </summary>
		internal TEDBCommsManager FCommsManager;

		internal int FAlignedSize;

		internal int FUnalignedSize;

		/// <summary>
		/// Owned copy of the settings digest, freed in Dispose, so the stream never frees the
		/// settings' own digest.
		/// </summary>
		internal TEDBDigest FSignature;

		internal int FCompression;

		internal int FCode;
		#endregion fields

		#region methods
		/// <summary>
		/// Body length is whatever follows the fixed 32-byte header, e.g. Size 40 gives 8, and a
		/// freshly reset stream gives 0.
		/// </summary>
		internal int GetBodySize()
		{
			int Result = (int) (Size - 32);
			return Result;
		}

		/// <summary>
		/// Size is replaced by the aligned length before any header field is written, so the size
		/// field sent describes the padded stream; the signature goes first at position 0 and each
		/// integer follows from the current position.
		/// </summary>
		protected internal virtual void WriteHeader()
		{
			FUnalignedSize = (int) Size;
			FAlignedSize = edbcommon.BlockOffset(FUnalignedSize, 8);
			Size = FAlignedSize;

			SaveSignature();
			WriteInteger(FAlignedSize);
			WriteInteger(FUnalignedSize);
			WriteInteger(FCompression);
			WriteInteger(FCode);
		}

		/// <summary>
		/// Signature and size are checked before anything else is trusted; the upper bound
		/// 2147483615 is int.MaxValue minus 32.
		/// </summary>
		protected internal virtual void ReadHeader()
		{
			LoadSignature();
			if ( ! FCommsManager.EngineManagerSettings.ValidateSignature(FSignature) )
				throw new System.Exception("The stream signature received is invalid");

			FAlignedSize = ReadInteger();
			if ( (FAlignedSize < 32) || (FAlignedSize > 2147483615) )
				throw new System.Exception("The stream size received is invalid");

			// Size is set from the received value before the remaining fields are read, so the
			// stream is sized to the full frame.
			Size = FAlignedSize;
			FUnalignedSize = ReadInteger();
			FCompression = ReadInteger();
			FCode = ReadInteger();
		}

		public TEDBCommsMemoryStream(TEDBCommsManager CommsManagerToUse) : base(CommsManagerToUse.EngineManagerSettings.CharacterSet)
		{
			FCommsManager = CommsManagerToUse;

			FSignature = new TEDBDigest();
			FSignature.Assign(FCommsManager.EngineManagerSettings.SignatureDigest);
			InitEncryption(FCommsManager.EngineManagerSettings.CommsEncryptionPasswordDigest);

			// Matches the capacity Reset restores.
			this.BlockSize = 8192;
		}

		public override void Dispose()
		{
			if ( ! Disposed_ )
			{
				object tpObj = FSignature;
				edbcommon.FreeAndNil(ref tpObj);
				FSignature = (TEDBDigest) tpObj;
				base.Dispose();
				Disposed_ = true;
			}
		}

		public void Reset()
		{
			// Shrinking is allowed only for this step so the capacity can drop back to 8192 after
			// a large message, then it is locked again.
			ShrinkAllowed = true;
			Capacity = 8192;
			ShrinkAllowed = false;

			// Leaves exactly the header area, so BodySize is 0 until a body is written.
			Size = 32;
			FAlignedSize = 32;
			FUnalignedSize = 32;
			FCode = 0;
			FCompression = 0;
		}

		public void LoadSignature()
		{
			Position = 0;
			FSignature.Load(this);
		}

		public void SaveSignature()
		{
			Position = 0;
			FSignature.Save(this);
		}

		public void EncryptBody()
		{
			// The header stays readable so ReadHeader can check the signature and size before the
			// body is decrypted.
			Position = 32;
			Encrypt(BodySize);
		}

		public void DecryptBody()
		{
			Position = 32;
			Decrypt(BodySize);
		}

		public void Assign(TEDBCommsMemoryStream StreamToAssign)
		{
			// Reset clears the old contents and header fields before the other stream's bytes are
			// loaded from offset 0 and its header values are copied.
			Reset();
			LoadFromStream(StreamToAssign, 0);
			FSignature.Assign(StreamToAssign.FSignature);
			FAlignedSize = StreamToAssign.FAlignedSize;
			FUnalignedSize = StreamToAssign.FUnalignedSize;
			FCompression = StreamToAssign.FCompression;
			FCode = StreamToAssign.FCode;
		}

		#endregion methods

		#region properties

		[Browsable(false)]
		public int AlignedSize
		{
			get
			{
				int Result = FAlignedSize;
				return Result;
			}
		}

		[Browsable(false)]
		public int UnalignedSize
		{
			get
			{
				int Result = FUnalignedSize;
				return Result;
			}
		}

		[Browsable(false)]
		public TEDBDigest Signature
		{
			get
			{
				TEDBDigest Result = FSignature;
				return Result;
			}
		}

		[Browsable(false)]
		public int Compression
		{
			get
			{
				int Result = FCompression;
				return Result;
			}
			set
			{
				FCompression = value;
			}
		}

		[Browsable(false)]
		public int Code
		{
			get
			{
				int Result = FCode;
				return Result;
			}
			set
			{
				FCode = value;
			}
		}

		[Browsable(false)]
		public int BodySize
		{
			get
			{
				int Result;
				Result = GetBodySize();
				return Result;
			}
		}

		#endregion properties

		static TEDBCommsMemoryStream()
		{
			// Ensure the global variables defined in this unit are initialized before
			// any methods are referenced
			RuntimeHelpers.RunClassConstructor(typeof (Evberel.TelriTia.Data.Engine.Units.edbcommsmgr).TypeHandle);
		}

		#region Class type: TEDBCommsMemoryStream.TEDBCommsMemoryStreamClass
		/// <summary>
		/// Class-reference object whose static constructor builds the single Instance and forces
		/// the outer class constructor to run, and whose xg builds a new stream for a given comms
		/// manager.
		/// </summary>
		[ComVisible(false), CLSCompliant(false)]
		public class TEDBCommsMemoryStreamClass : TEDBMemoryStream.cy
		{

			public static TEDBCommsMemoryStream.TEDBCommsMemoryStreamClass Instance;

			public TEDBCommsMemoryStreamClass()
				: base()
			{
				FInstanceTypeHandle = typeof (TEDBCommsMemoryStream).TypeHandle;
				FClassParent = TEDBMemoryStream.cy.zp;
			}

			static TEDBCommsMemoryStreamClass()
			{
				Instance = new TEDBCommsMemoryStream.TEDBCommsMemoryStreamClass();
				RuntimeHelpers.RunClassConstructor(typeof (TEDBCommsMemoryStream).TypeHandle);
			}

			#region methods

			public virtual object xg(TEDBCommsManager CommsManagerToUse)
			{
				object Result = new TEDBCommsMemoryStream(CommsManagerToUse);
				return Result;
			}
			#endregion methods
		}
		#endregion Class type: TEDBCommsMemoryStream.TEDBCommsMemoryStreamClass
	}
}
