/*
 * Connects the remote-session parts of the data engine to a shared remote session manager. The
 * engine settings refuse changes while that session is open. The expression evaluator replaces
 * column tokens with reference values that read from whichever row the evaluator currently holds.
 * The comms manager passes timeouts, progress, errors and traces on to the session. The store
 * manager turns each file call into one numbered request sent through the session: it locks the
 * session, checks the connection, borrows a request, sends it, then returns the request and
 * releases the lock even when a step throws.
 */
using System;

using Evberel.TelriTia.Data;
using Evberel.TelriTia.Data.Engine;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// TEDBRemoteSessionEngineManagerSettings
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbremote")]
	public class TEDBRemoteSessionEngineManagerSettings : TEDBEngineManagerSettings
	{
		#region Fields

		/// <summary>
		/// Session whose open state decides whether settings may change. It is dereferenced without
		/// a check, so the constructor must receive a non-null session.
		/// </summary>
		internal TEDBRemoteSessionManager FSessionManager;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Calls OpenError with the operation name when the session is already open, so callers run
		/// this before applying a settings change. When the session is closed it returns without
		/// effect.
		/// </summary>
		protected internal override void CheckNotOpened(string OperationName)
		{
			if (FSessionManager.Opened)
				OpenError(OperationName);
		}

		#endregion Methods

		#region RTTI

		/// <summary>
		/// Class reference for this settings type: its static Instance is created once, and its
		/// Create builds new settings objects for callers that hold only the reference.
		/// </summary>
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class Meta
			: Evberel.TelriTia.Data.Engine.TEDBEngineManagerSettings.km
		{
			#region Constructors

			public Meta()
				: base()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteSessionEngineManagerSettings).TypeHandle;
				FClassParent = Evberel.TelriTia.Data.Engine.TEDBEngineManagerSettings.km.aha;
			}

			/// <summary>
			/// Creates the shared Instance first, then forces the outer class's static constructor
			/// to run, so the unit initialization that constructor triggers has happened before
			/// Instance is used.
			/// </summary>
			static Meta()
			{
				Instance = new TEDBRemoteSessionEngineManagerSettings.Meta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteSessionEngineManagerSettings).TypeHandle);
			}

			#endregion Constructors

			#region Fields

			public static TEDBRemoteSessionEngineManagerSettings.Meta Instance;

			#endregion Fields

			#region Methods

			/// <summary>
			/// Returns the new settings typed as object, so callers cast the result to the settings
			/// type.
			/// </summary>
			public override object Create(TEDBEngineManager EngineManager, TEDBRemoteSessionManager SessionManager)
			{
				object result = new TEDBRemoteSessionEngineManagerSettings(EngineManager, SessionManager);
				return result;
			}

			#endregion Methods
		}
		#endregion RTTI

		#region Constructors

		public TEDBRemoteSessionEngineManagerSettings(TEDBEngineManager EngineManager, TEDBRemoteSessionManager SessionManager)
			: base(EngineManager)
		{
			FSessionManager = SessionManager;
		}

		/// <summary>
		/// Forces the static constructor of the edbremote unit class to run before this type is
		/// used, so unit-wide setup comes before any instance; the other classes here repeat this
		/// step.
		/// </summary>
		static TEDBRemoteSessionEngineManagerSettings()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbremote).TypeHandle);
		}

		#endregion Constructors
	}

	/// <summary>
	/// TEDBRemoteExprEvaluator
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbremote")]
	public class TEDBRemoteExprEvaluator : TEDBExprEvaluator
	{
		#region Fields

		/// <summary>
		/// Row that column references read from. It is set from outside through CurrentRowValues,
		/// and changing it redirects every reference this evaluator has already created, because
		/// they read this field on each call instead of keeping their own copy.
		/// </summary>
		internal TEDBRowValues FCurrentRowValues;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Fills a token's value only when it has none, so a token resolved once keeps that value
		/// on later passes. Column-reference tokens get a reference bound to this evaluator, which
		/// is how they follow CurrentRowValues; every other token type is handled by the base
		/// evaluator.
		/// </summary>
		protected internal override void GetValue(TEDBExprToken Token)
		{
			if (Token.Value == null)
			{
				if (Token.TokenType == TEDBTokenType.ttCOLUMNREF)
					Token.Value = new TEDBRemoteColumnReferenceValue(this, Token);
				else
					base.GetValue(Token);
			}
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// Swapping this between rows changes what already-built column references return, without
		/// rebuilding the expression.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TEDBRowValues CurrentRowValues 
		{
			get
			{
				TEDBRowValues result = FCurrentRowValues;
				return result;
			}
			set
			{
				FCurrentRowValues = value;
			}
		}
		#endregion Properties

		#region RTTI

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class Meta
			: Evberel.TelriTia.Data.Engine.TEDBExprEvaluator.dx
		{
			#region Constructors

			public Meta()
				: base()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteExprEvaluator).TypeHandle;
				FClassParent = Evberel.TelriTia.Data.Engine.TEDBExprEvaluator.dx.aan;
			}

			/// <summary>
			/// Same pattern as the other Meta classes: Instance is built first, then the outer
			/// type's static setup is forced to run.
			/// </summary>
			static Meta()
			{
				Instance = new TEDBRemoteExprEvaluator.Meta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteExprEvaluator).TypeHandle);
			}

			#endregion Constructors

			#region Fields

			public static TEDBRemoteExprEvaluator.Meta Instance;

			#endregion Fields

			#region Methods

			/// <summary>
			/// Builds an evaluator with the given character set and null-behavior flag; the flag
			/// defaults to true here, matching the constructor.
			/// </summary>
			public override object xg(int CharacterSetToUse, bool UseStandardNullBehavior = true)
			{
				object result = new TEDBRemoteExprEvaluator(CharacterSetToUse, UseStandardNullBehavior);
				return result;
			}

			#endregion Methods
		}
		#endregion RTTI

		#region Constructors

		public TEDBRemoteExprEvaluator(int CharacterSetToUse, bool UseStandardNullBehavior = true)
			: base(CharacterSetToUse, UseStandardNullBehavior)
		{
		}
		
		static TEDBRemoteExprEvaluator()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbremote).TypeHandle);
		}
		#endregion Constructors
	}

	/// <summary>
	/// TEDBRemoteColumnReferenceValue
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbremote")]
	public class TEDBRemoteColumnReferenceValue : TEDBReferenceValue
	{
		#region Fields

		/// <summary>
		/// Evaluator that supplies the current row on each read; it also provides the character set
		/// at construction.
		/// </summary>
		internal TEDBRemoteExprEvaluator FEvaluator;
		/// <summary>
		/// Token whose Position indexes the current row and whose type details the reference
		/// copies.
		/// </summary>
		internal TEDBExprToken FToken;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Looks the column up at read time. With no current row it returns null; otherwise it
		/// returns the row item at the token's Position, so Position 2 reads Items[2]. The as-cast
		/// also yields null when that item is not a TEDBRowValue.
		/// </summary>
		protected internal override TEDBValue GetValue()
		{
			TEDBValue result = null;
			TEDBExprToken token = FToken;
			if (FEvaluator.CurrentRowValues != null)
				result = FEvaluator.CurrentRowValues.Items[token.Position] as TEDBRowValue;
			return result;
		}

		#endregion Methods

		#region RTTI

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class Meta
			: TEDBReferenceValue.mz
		{
			#region Constructors

			public Meta()
				: base()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteColumnReferenceValue).TypeHandle;
				FClassParent = TEDBReferenceValue.mz.ajn;
			}

			static Meta()
			{
				Instance = new TEDBRemoteColumnReferenceValue.Meta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteColumnReferenceValue).TypeHandle);
			}

			#endregion Constructors

			#region Fields

			public static TEDBRemoteColumnReferenceValue.Meta Instance;

			#endregion Fields

			#region Methods

			/// <summary>
			/// Builds a reference bound to the given evaluator and token, returned as object.
			/// </summary>
			public virtual object Create(TEDBRemoteExprEvaluator EvaluatorToUse, TEDBExprToken Token)
			{
				object result = new TEDBRemoteColumnReferenceValue(EvaluatorToUse, Token);
				return result;
			}

			#endregion Methods
		}
		#endregion RTTI

		#region Constructors

		/// <summary>
		/// Takes the character set from the evaluator, so EvaluatorToUse must be non-null. It
		/// copies data type, subtype, scale and collation from the token so the reference reports
		/// the column's type before any row is read.
		/// </summary>
		public TEDBRemoteColumnReferenceValue(TEDBRemoteExprEvaluator EvaluatorToUse, TEDBExprToken Token)
			: base(EvaluatorToUse.CharacterSet)
		{
			FEvaluator = EvaluatorToUse;
			FToken = Token;
			SetDataType(FToken.DataType);
			SetSubType(FToken.SubType);
			SetScale(FToken.Scale);
			SetCollation(FToken.Collation);
		}

		static TEDBRemoteColumnReferenceValue()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbremote).TypeHandle);
		}

		#endregion Constructors
	}

	/// <summary>
	/// TEDBRemoteCommsManager
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbremote")]
	public class TEDBRemoteCommsManager : TEDBCommsManager
	{
		#region Fields

		/// <summary>
		/// Session that receives every callback this comms manager raises.
		/// </summary>
		internal TEDBRemoteSessionManager FSessionManager;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Starts from disconnect. While the connection is still being set up the flag stays false,
		/// so a timeout ends that attempt. Once connected, the session's DoTimeout decides and may
		/// set the flag back to true.
		/// </summary>
		protected internal override void DoTimeout(ref bool StayConnected)
		{
			StayConnected = false;
			if (!InitializingConnection)
				FSessionManager.DoTimeout(ref StayConnected);
		}

		/// <summary>
		/// Progress counts are passed on unchanged; the receive handler below does the same.
		/// </summary>
		protected internal override void DoSendProgress(int NumBytes, int PercentDone)
		{
			FSessionManager.DoSendProgress(NumBytes, PercentDone);
		}

		protected internal override void DoReceiveProgress(int NumBytes, int PercentDone)
		{
			FSessionManager.DoReceiveProgress(NumBytes, PercentDone);
		}

		/// <summary>
		/// Splits errors by phase: a failure during connection setup is reported as a connect
		/// error, and one after setup is reported as a lost connection with the flag false.
		/// </summary>
		protected internal override void DoError(string ErrorMsg)
		{
			if (InitializingConnection)
				FSessionManager.ConnectError(ErrorMsg);
			else
				FSessionManager.CommLostError(ErrorMsg, false);
		}

		/// <summary>
		/// Trace records go to the session unchanged.
		/// </summary>
		protected internal override void DoTrace(TEDBCommsTrace Trace)
		{
			FSessionManager.DoTrace(Trace);
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// Read-only; the session is fixed at construction.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TEDBRemoteSessionManager SessionManager 
		{
			get
			{
				TEDBRemoteSessionManager result = FSessionManager;
				return result;
			}
		}
		#endregion Properties

		#region RTTI

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class Meta
			: Evberel.TelriTia.Data.Engine.TEDBCommsManager.TEDBCommsManagerMeta
		{
			#region Constructors

			public Meta()
				: base()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteCommsManager).TypeHandle;
				FClassParent = Evberel.TelriTia.Data.Engine.TEDBCommsManager.TEDBCommsManagerMeta.CommsManagerMeta;
			}

			static Meta()
			{
				Instance = new TEDBRemoteCommsManager.Meta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteCommsManager).TypeHandle);
			}

			#endregion Constructors

			#region Fields

			public static TEDBRemoteCommsManager.Meta Instance;

			#endregion Fields

			#region Methods

			public override object Create(TEDBEnvironment EnvironmentToUse, TEDBEngineManagerSettings EngineManagerSettingsToUse, TEDBCompressionManager CompressionManagerToUse, TEDBRemoteSessionManager SessionManagerToUse)
			{
				object result = new TEDBRemoteCommsManager(EnvironmentToUse, EngineManagerSettingsToUse, CompressionManagerToUse, SessionManagerToUse);
				return result;
			}

			#endregion Methods
		}
		#endregion RTTI

		#region Constructors

		public TEDBRemoteCommsManager(TEDBEnvironment EnvironmentToUse, TEDBEngineManagerSettings EngineManagerSettingsToUse, TEDBCompressionManager CompressionManagerToUse, TEDBRemoteSessionManager SessionManagerToUse)
			: base(EnvironmentToUse, EngineManagerSettingsToUse, CompressionManagerToUse)
		{
			FSessionManager = SessionManagerToUse;
		}

		static TEDBRemoteCommsManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbremote).TypeHandle);
		}

		#endregion Constructors
	}

	/// <summary>
	/// TEDBRemoteStoreManager
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbremote")]
	public class TEDBRemoteStoreManager : TEDBStoreManager
	{
		#region Fields

		internal TEDBRemoteSessionManager FSessionManager;
		/// <summary>
		/// Handle the server assigned to this store. Every file request writes it right after the
		/// operation code and also passes it as text to SendReceive.
		/// </summary>
		internal int FServerHandle;

		#endregion Fields

		#region Methods

		protected internal int ServerHandle
		{
			get
			{
				int result = FServerHandle;
				return result;
			}
		}


		#endregion Methods

		#region RTTI

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class Meta
			: Evberel.TelriTia.Data.Engine.TEDBStoreManager.kb
		{
			#region Constructors

			public Meta()
				: base()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteStoreManager).TypeHandle;
				FClassParent = Evberel.TelriTia.Data.Engine.TEDBStoreManager.kb.agp;
			}

			static Meta()
			{
				Instance = new TEDBRemoteStoreManager.Meta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteStoreManager).TypeHandle);
			}

			#endregion Constructors

			#region Fields

			public static TEDBRemoteStoreManager.Meta Instance;

			#endregion Fields

			#region Methods

			public override object Create(TEDBRemoteSessionManager SessionManagerToUse, int ServerHandleToUse)
			{
				object result = new TEDBRemoteStoreManager(SessionManagerToUse, ServerHandleToUse);
				return result;
			}

			#endregion Methods
		}
		#endregion RTTI

		#region Constructors

		public TEDBRemoteStoreManager(TEDBRemoteSessionManager SessionManagerToUse, int ServerHandleToUse)
			: base()
		{
			FSessionManager = SessionManagerToUse;
			FServerHandle = ServerHandleToUse;
		}

		static TEDBRemoteStoreManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbremote).TypeHandle);
		}

		#endregion Constructors

		/// <summary>
		/// Closes the store with true before base disposal, and base.Dispose still runs in the
		/// finally if Close throws. Disposed_ is set afterward, so a call made after a completed
		/// dispose does nothing.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				try
				{
					Close(true);
				}
				finally
				{
					base.Dispose();
				}
				Disposed_ = true;
			}
		}

		#region Properties

		[System.ComponentModel.Browsable(false)]
		public TEDBRemoteSessionManager SessionManager 
		{
			get
			{
				TEDBRemoteSessionManager result = FSessionManager;
				return result;
			}
		}
		#endregion Properties

		/// <summary>
		/// Clears FilesList before contacting the server, so if any later step throws the list is
		/// left empty instead of holding old entries. Sends request 401 with the handle and the
		/// pattern (default "*.*") and loads the list from the reply.
		/// </summary>
		public override void RefreshFiles(string FilesToList = "*.*")
		{
			FilesList.Clear();

			// Takes the session lock with the session's wait count before checking the connection,
			// and releases it in the outer finally, so the lock is dropped even when the check or
			// the exchange throws. Every file call below follows this shape.
			TEDBRemoteSessionManager session = FSessionManager;
			((TEDBEngineSessionManager)session).Lock((uint)session.LockWaitCount, 10);
			try
			{
				// The connection is checked inside the lock and before a request is borrowed, so a
				// failed check leaves no request to return.
				session.CheckForConnection();
				TEDBCommsRequest request;
				// The request is borrowed from the comms manager and must go back through
				// PutRequest; the inner finally does that whether sending, the error check or
				// reading the reply fails.
				request = session.CommsManager.GetNewRequest();
				try
				{
					// Layout is operation code, then handle, then arguments; the reply is read
					// back from the same request stream after SendReceive.
					request.StartWriting(401);
					request.Stream.WriteInteger(FServerHandle);
					request.Stream.WriteString(FilesToList, 0, false, 0);
					request.FinishWriting();
					session.SendReceive(request, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(FServerHandle));
					// HandleException inspects the reply before anything is read from it, so the
					// list is only loaded once that check has returned normally.
					session.HandleException(request);
					FilesList.Load(request.Stream);
				}
				finally
				{
					session.CommsManager.PutRequest(request);
				}
			}
			finally
			{
				((TEDBEngineSessionManager)session).Unlock();
			}
		}

		/// <summary>
		/// Sends 402 with the handle and file name and returns the 64-bit integer at the start of
		/// the reply. The return inside the try still passes through both finally blocks, so the
		/// request is returned and the lock released after the value is read.
		/// </summary>
		public override long BeginReadFile(string FileToRead)
		{
			TEDBCommsRequest request;
			TEDBRemoteSessionManager session = FSessionManager;
			((TEDBEngineSessionManager)session).Lock((uint)session.LockWaitCount, 10);
			try
			{
				session.CheckForConnection();
				request = session.CommsManager.GetNewRequest();
				try
				{
					request.StartWriting(402);
					request.Stream.WriteInteger(FServerHandle);
					request.Stream.WriteString(FileToRead, 0, false, 0);
					request.FinishWriting();
					session.SendReceive(request, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(FServerHandle));
					session.HandleException(request);
					TEDBCommsMemoryStream stream = request.Stream;
					long result = stream.ReadLargeInt();
					return result;
				}
				finally
				{
					session.CommsManager.PutRequest(request);
				}
			}
			finally
			{
				((TEDBEngineSessionManager)session).Unlock();
			}
		}

		/// <summary>
		/// Sends 403 with the handle and requested size. The reply's leading integer, not
		/// BytesToRead, sets how many bytes are copied into DestStream and what is returned: asking
		/// for 4096 with a reply count of 1000 copies and returns 1000.
		/// </summary>
		public override int ReadFile(TEDBMemoryStream DestStream, int BytesToRead)
		{
			TEDBCommsRequest request;
			TEDBRemoteSessionManager session = FSessionManager;
			((TEDBEngineSessionManager)session).Lock((uint)session.LockWaitCount, 10);
			int result;
			try
			{
				session.CheckForConnection();
				request = session.CommsManager.GetNewRequest();
				try
				{
					request.StartWriting(403);
					request.Stream.WriteInteger(FServerHandle);
					request.Stream.WriteInteger(BytesToRead);
					request.FinishWriting();
					session.SendReceive(request, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(FServerHandle));
					session.HandleException(request);
					TEDBCommsMemoryStream stream = request.Stream;
					result = stream.ReadInteger();
					// Copies from the reply stream just past the count, so the count must be read
					// first.
					DestStream.CopyFromStream(request.Stream, result);
				}
				finally
				{
					session.CommsManager.PutRequest(request);
				}
			}
			finally
			{
				((TEDBEngineSessionManager)session).Unlock();
			}
			return result;
		}

		/// <summary>
		/// Sends 404 with only the handle. No reply data is read, so success means HandleException
		/// returned normally.
		/// </summary>
		public override void CancelReadFile()
		{
			TEDBRemoteSessionManager session = FSessionManager;
			((TEDBEngineSessionManager)session).Lock((uint)session.LockWaitCount, 10);
			try
			{
				session.CheckForConnection();
				TEDBCommsRequest request;
				request = session.CommsManager.GetNewRequest();
				try
				{
					request.StartWriting(404);
					request.Stream.WriteInteger(FServerHandle);
					request.FinishWriting();
					session.SendReceive(request, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(FServerHandle));
					session.HandleException(request);
				}
				finally
				{
					session.CommsManager.PutRequest(request);
				}
			}
			finally
			{
				((TEDBEngineSessionManager)session).Unlock();
			}
		}

		/// <summary>
		/// Same exchange as the cancel call but with 405.
		/// </summary>
		public override void EndReadFile()
		{
			TEDBRemoteSessionManager session = FSessionManager;
			((TEDBEngineSessionManager)session).Lock((uint)session.LockWaitCount, 10);
			try
			{
				session.CheckForConnection();
				TEDBCommsRequest request;
				request = session.CommsManager.GetNewRequest();
				try
				{
					request.StartWriting(405);
					request.Stream.WriteInteger(FServerHandle);
					request.FinishWriting();
					session.SendReceive(request, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(FServerHandle));
					session.HandleException(request);
				}
				finally
				{
					session.CommsManager.PutRequest(request);
				}
			}
			finally
			{
				((TEDBEngineSessionManager)session).Unlock();
			}
		}

		/// <summary>
		/// Sends 406 with the handle and file name; nothing is read back.
		/// </summary>
		public override void BeginWriteFile(string FileToWrite)
		{
			TEDBRemoteSessionManager session = FSessionManager;
			((TEDBEngineSessionManager)session).Lock((uint)session.LockWaitCount, 10);
			try
			{
				session.CheckForConnection();
				TEDBCommsRequest request;
				request = session.CommsManager.GetNewRequest();
				try
				{
					request.StartWriting(406);
					request.Stream.WriteInteger(FServerHandle);
					request.Stream.WriteString(FileToWrite, 0, false, 0);
					request.FinishWriting();
					session.SendReceive(request, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(FServerHandle));
					session.HandleException(request);
				}
				finally
				{
					session.CommsManager.PutRequest(request);
				}
			}
			finally
			{
				((TEDBEngineSessionManager)session).Unlock();
			}
		}

		/// <summary>
		/// Sends 407 with the handle, the count, and then BytesToWrite bytes taken from
		/// SourceStream, in that order. It returns the integer at the start of the reply, which
		/// callers can compare with BytesToWrite.
		/// </summary>
		public override int WriteFile(TEDBMemoryStream SourceStream, int BytesToWrite)
		{
			TEDBCommsRequest request;
			TEDBRemoteSessionManager session = FSessionManager;
			((TEDBEngineSessionManager)session).Lock((uint)session.LockWaitCount, 10);
			try
			{
				session.CheckForConnection();
				request = session.CommsManager.GetNewRequest();
				try
				{
					request.StartWriting(407);
					request.Stream.WriteInteger(FServerHandle);
					request.Stream.WriteInteger(BytesToWrite);
					// The bytes go after the count and before FinishWriting, so they travel in the
					// same request.
					SourceStream.CopyToStream(request.Stream, BytesToWrite);
					request.FinishWriting();
					session.SendReceive(request, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(FServerHandle));
					session.HandleException(request);
					TEDBCommsMemoryStream stream = request.Stream;
					int result = stream.ReadInteger();
					return result;
				}
				finally
				{
					session.CommsManager.PutRequest(request);
				}
			}
			finally
			{
				((TEDBEngineSessionManager)session).Unlock();
			}
		}

		/// <summary>
		/// Sends 408 with only the handle; 409 below has the same layout.
		/// </summary>
		public override void CancelWriteFile()
		{
			TEDBRemoteSessionManager session = FSessionManager;
			((TEDBEngineSessionManager)session).Lock((uint)session.LockWaitCount, 10);
			try
			{
				session.CheckForConnection();
				TEDBCommsRequest request;
				request = session.CommsManager.GetNewRequest();
				try
				{
					request.StartWriting(408);
					request.Stream.WriteInteger(FServerHandle);
					request.FinishWriting();
					session.SendReceive(request, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(FServerHandle));
					session.HandleException(request);
				}
				finally
				{
					session.CommsManager.PutRequest(request);
				}
			}
			finally
			{
				((TEDBEngineSessionManager)session).Unlock();
			}
		}

		public override void EndWriteFile()
		{
			TEDBRemoteSessionManager session = FSessionManager;
			((TEDBEngineSessionManager)session).Lock((uint)session.LockWaitCount, 10);
			try
			{
				session.CheckForConnection();
				TEDBCommsRequest request;
				request = session.CommsManager.GetNewRequest();
				try
				{
					request.StartWriting(409);
					request.Stream.WriteInteger(FServerHandle);
					request.FinishWriting();
					session.SendReceive(request, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(FServerHandle));
					session.HandleException(request);
				}
				finally
				{
					session.CommsManager.PutRequest(request);
				}
			}
			finally
			{
				((TEDBEngineSessionManager)session).Unlock();
			}
		}

		/// <summary>
		/// Sends 410 with the handle, then the existing name, then the new name; the server reads
		/// them in that order, so the argument order matters.
		/// </summary>
		public override void CopyFile(string FileToCopy, string NewFileName)
		{
			TEDBRemoteSessionManager session = FSessionManager;
			((TEDBEngineSessionManager)session).Lock((uint)session.LockWaitCount, 10);
			try
			{
				session.CheckForConnection();
				TEDBCommsRequest request;
				request = session.CommsManager.GetNewRequest();
				try
				{
					request.StartWriting(410);
					TEDBCommsMemoryStream stream = request.Stream;
					stream.WriteInteger(FServerHandle);
					stream.WriteString(FileToCopy, 0, false, 0);
					stream.WriteString(NewFileName, 0, false, 0);
					request.FinishWriting();
					session.SendReceive(request, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(FServerHandle));
					session.HandleException(request);
				}
				finally
				{
					session.CommsManager.PutRequest(request);
				}
			}
			finally
			{
				((TEDBEngineSessionManager)session).Unlock();
			}
		}

		/// <summary>
		/// Same layout as CopyFile, with code 411.
		/// </summary>
		public override void RenameFile(string FileToRename, string NewFileName)
		{
			TEDBRemoteSessionManager session = FSessionManager;
			((TEDBEngineSessionManager)session).Lock((uint)session.LockWaitCount, 10);
			try
			{
				session.CheckForConnection();
				TEDBCommsRequest request;
				request = session.CommsManager.GetNewRequest();
				try
				{
					request.StartWriting(411);
					TEDBCommsMemoryStream stream = request.Stream;
					stream.WriteInteger(FServerHandle);
					stream.WriteString(FileToRename, 0, false, 0);
					stream.WriteString(NewFileName, 0, false, 0);
					request.FinishWriting();
					session.SendReceive(request, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(FServerHandle));
					session.HandleException(request);
				}
				finally
				{
					session.CommsManager.PutRequest(request);
				}
			}
			finally
			{
				((TEDBEngineSessionManager)session).Unlock();
			}
		}

		/// <summary>
		/// Sends 412 with the handle and one file name.
		/// </summary>
		public override void DeleteFile(string FileToDelete)
		{
			TEDBRemoteSessionManager session = FSessionManager;
			((TEDBEngineSessionManager)session).Lock((uint)session.LockWaitCount, 10);
			try
			{
				session.CheckForConnection();
				TEDBCommsRequest request;
				request = session.CommsManager.GetNewRequest();
				try
				{
					request.StartWriting(412);
					TEDBCommsMemoryStream stream = request.Stream;
					stream.WriteInteger(FServerHandle);
					stream.WriteString(FileToDelete, 0, false, 0);
					request.FinishWriting();
					session.SendReceive(request, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(FServerHandle));
					session.HandleException(request);
				}
				finally
				{
					session.CommsManager.PutRequest(request);
				}
			}
			finally
			{
				((TEDBEngineSessionManager)session).Unlock();
			}
		}
	}
}
