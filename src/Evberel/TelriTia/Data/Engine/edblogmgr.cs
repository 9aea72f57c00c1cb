/*
 * Keeps a log of events in one file: a 4-byte header holding the 1-based number of the slot to
 * write next, followed by fixed-size record slots that are reused from slot 1 once the file would
 * pass MaximumFileSize. TEDBLogEvent holds one event and serializes it into exactly one slot
 * through Save and Load, using its manager's RecordSize. TEDBLogManager writes through LogEvent,
 * which takes the log's transaction lock, re-reads the header and serializes into FWriteStream;
 * then, under the write lock, it copies that slot into the file and rewrites the header. Reading
 * goes through BeginRead, First and Next, which pull batches of slots into FReadStream, oldest
 * first, and hand them to TEDBLogEvent.Load. EndRead releases the read lock once its nesting count
 * reaches zero.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel;
using Evberel.TelriTia;
using Evberel.TelriTia.Data;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Raised by TEDBLogManager when the events of its log have changed; it receives that log.
	/// </summary>
	public delegate void TEDBLogNotifyEvent(TEDBLog Log);

	/// <summary>
	/// Holds one log event and needs the manager passed to its constructor, because Save and Load
	/// size each record by that manager's RecordSize.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblogmgr")]
	public class TEDBLogEvent
	{
		internal int FCategory;
		internal int FFunctionCode;
		internal int FErrorCode;
		internal string FDescription;
		internal long FDateTime;
		internal Currency FVersion;
		internal int FBuild;
		internal string FProductType;
		internal string FUserName;
		internal string FProcessName;
		internal int FThreadID;
		internal int FSessionID;
		internal string FSessionName;
		internal string FSessionDescription;
		internal string FAddress;
		internal bool FEncrypted;
		/// <summary>
		/// Read only for RecordSize in Save and Load, so it must be set before either is called.
		/// </summary>
		internal TEDBLogManager FLogManager;
		/// <summary>
		/// Maps 0, 1 and 2 to Information, Warning and Error; any other category gives an empty
		/// name.
		/// </summary>
		internal string GetCategoryName()
		{
			string Result;
			Result = "";
			switch (FCategory) {
			case 0:
				Result = "Information";
				break;
			case 1:
				Result = "Warning";
				break;
			case 2:
				Result = "Error";
				break;
			}
			return Result;
		}

		internal string GetFunctionName()
		{
			string Result;
			// The code-to-name lookup is delegated to edbfunc.
			Result = edbfunc.GetFunctionNameForCode(FFunctionCode);
			return Result;
		}

		//TEDBLogEvent
		public TEDBLogEvent(TEDBLogManager LogManagerToUse)
		{
			FLogManager = LogManagerToUse;
		}


		[Browsable(false)]
		public int Category {
			get {
				int Result = default(int);
				Result = this.FCategory;
				return Result;
			}
			set {
				FCategory = value;
			}
		}

		[Browsable(false)]
		public string CategoryName {
			get {
				string Result = default(string);
				Result = GetCategoryName();
				return Result;
			}
		}

		[Browsable(false)]
		public int FunctionCode {
			get {
				int Result = default(int);
				Result = this.FFunctionCode;
				return Result;
			}
			set {
				FFunctionCode = value;
			}
		}

		[Browsable(false)]
		public string FunctionName {
			get {
				string Result = default(string);
				Result = GetFunctionName();
				return Result;
			}
		}

		[Browsable(false)]
		public int ErrorCode {
			get {
				int Result = default(int);
				Result = this.FErrorCode;
				return Result;
			}
			set {
				FErrorCode = value;
			}
		}

		[Browsable(false)]
		public string Description {
			get {
				string Result = default(string);
				Result = this.FDescription;
				return Result;
			}
			set {
				FDescription = value;
			}
		}

		[Browsable(false)]
		public long DateTime {
			get {
				long Result = default(long);
				Result = this.FDateTime;
				return Result;
			}
			set {
				FDateTime = value;
			}
		}

		[Browsable(false)]
		public Currency Version {
			get {
				Currency Result = default(Currency);
				Result = this.FVersion;
				return Result;
			}
			set {
				FVersion = value;
			}
		}

		[Browsable(false)]
		public int Build {
			get {
				int Result = default(int);
				Result = this.FBuild;
				return Result;
			}
			set {
				FBuild = value;
			}
		}

		[Browsable(false)]
		public string ProductType {
			get {
				string Result = default(string);
				Result = this.FProductType;
				return Result;
			}
			set {
				FProductType = value;
			}
		}

		[Browsable(false)]
		public string UserName {
			get {
				string Result = default(string);
				Result = this.FUserName;
				return Result;
			}
			set {
				FUserName = value;
			}
		}

		[Browsable(false)]
		public string ProcessName {
			get {
				string Result = default(string);
				Result = this.FProcessName;
				return Result;
			}
			set {
				FProcessName = value;
			}
		}

		[Browsable(false)]
		public int ThreadID {
			get {
				int Result = default(int);
				Result = this.FThreadID;
				return Result;
			}
			set {
				FThreadID = value;
			}
		}

		[Browsable(false)]
		public int SessionID {
			get {
				int Result = default(int);
				Result = this.FSessionID;
				return Result;
			}
			set {
				FSessionID = value;
			}
		}

		[Browsable(false)]
		public string SessionName {
			get {
				string Result = default(string);
				Result = this.FSessionName;
				return Result;
			}
			set {
				FSessionName = value;
			}
		}

		[Browsable(false)]
		public string SessionDescription {
			get {
				string Result = default(string);
				Result = this.FSessionDescription;
				return Result;
			}
			set {
				FSessionDescription = value;
			}
		}

		[Browsable(false)]
		public string Address {
			get {
				string Result = default(string);
				Result = this.FAddress;
				return Result;
			}
			set {
				FAddress = value;
			}
		}

		[Browsable(false)]
		public bool Encrypted {
			get {
				bool Result = default(bool);
				Result = this.FEncrypted;
				return Result;
			}
			set {
				FEncrypted = value;
			}
		}

		/// <summary>
		/// Copies every data field from FromEvent but keeps this event's own log manager, so the
		/// copy still saves with its own manager's record size.
		/// </summary>
		public void Assign(TEDBLogEvent FromEvent)
		{
			FCategory = FromEvent.FCategory;
			FFunctionCode = FromEvent.FFunctionCode;
			FErrorCode = FromEvent.FErrorCode;
			FDescription = FromEvent.FDescription;
			FDateTime = FromEvent.FDateTime;
			FVersion = FromEvent.FVersion;
			FBuild = FromEvent.FBuild;
			FProductType = FromEvent.FProductType;
			FAddress = FromEvent.FAddress;
			FEncrypted = FromEvent.FEncrypted;
			FUserName = FromEvent.FUserName;
			FProcessName = FromEvent.FProcessName;
			FThreadID = FromEvent.FThreadID;
			FSessionID = FromEvent.FSessionID;
			FSessionName = FromEvent.FSessionName;
			FSessionDescription = FromEvent.FSessionDescription;
			FAddress = FromEvent.FAddress;
			FEncrypted = FromEvent.FEncrypted;
		}

		/// <summary>
		/// Returns true only when every data field matches. Strings go through
		/// edbstring.SameString, numbers and flags are compared directly, and the log manager is
		/// not compared.
		/// </summary>
		public bool Compare(TEDBLogEvent EventToCompare)
		{
			bool Result;
			Result = true;
			if ((FCategory != EventToCompare.FCategory) || (FFunctionCode != EventToCompare.FFunctionCode) || (FErrorCode != EventToCompare.FErrorCode) || !edbstring.SameString(FDescription, EventToCompare.FDescription) || (FDateTime != EventToCompare.FDateTime) || (FVersion != EventToCompare.FVersion) || (FBuild != EventToCompare.FBuild) || !edbstring.SameString(FProductType, EventToCompare.FProductType) || !edbstring.SameString(FAddress, EventToCompare.FAddress) || (FEncrypted != EventToCompare.FEncrypted) || !edbstring.SameString(FUserName, EventToCompare.FUserName)
			    || !edbstring.SameString(FProcessName, EventToCompare.FProcessName)
			    || (FThreadID != EventToCompare.FThreadID)
			    || (FSessionID != EventToCompare.FSessionID)
			    || !edbstring.SameString(FSessionName, EventToCompare.FSessionName)
			    || !edbstring.SameString(FSessionDescription, EventToCompare.FSessionDescription)
			    || !edbstring.SameString(FAddress, EventToCompare.FAddress)
			    || (FEncrypted != EventToCompare.FEncrypted)) {
				Result = false;
			}
			return Result;
		}

		/// <summary>
		/// Writes the fields in a fixed order that Load reads back in the same order; changing one
		/// without the other misreads every stored record.
		/// </summary>
		public void Save(TEDBMemoryStream Stream)
		{
			int OldPosition = 0;
			OldPosition = Stream.Position;
			Stream.WriteInteger(FCategory);
			Stream.WriteInteger(FFunctionCode);
			Stream.WriteInteger(FErrorCode);
			// Strings are cut to fixed maximum lengths (description 300, product type 10, user 30,
			// process 30, session name 30, session description 60, address 16) so the record stays
			// within one slot. A null string is written with length 0. Under a one-byte character
			// set the slot is 512 bytes and the other fields take up to 245 of them, so there the
			// description is cut to 267.
			Stream.WriteString(FDescription, edbmath.Min(edbmath.Min(300, FLogManager.RecordSize - 245), FDescription?.Length ?? 0), false, 0);
			Stream.WriteLargeInt(FDateTime);
			Stream.WriteCurrency(FVersion);
			Stream.WriteInteger(FBuild);
			Stream.WriteString(FProductType, edbmath.Min(10, FProductType?.Length ?? 0), false, 0);
			Stream.WriteString(FUserName, edbmath.Min(30, FUserName?.Length ?? 0), false, 0);
			Stream.WriteString(FProcessName, edbmath.Min(30, FProcessName?.Length ?? 0), false, 0);
			Stream.WriteInteger(FThreadID);
			Stream.WriteInteger(FSessionID);
			Stream.WriteString(FSessionName, edbmath.Min(30, FSessionName?.Length ?? 0), false, 0);
			Stream.WriteString(FSessionDescription, edbmath.Min(60, FSessionDescription?.Length ?? 0), false, 0);
			Stream.WriteString(FAddress, edbmath.Min(16, FAddress?.Length ?? 0), false, 0);
			Stream.WriteBoolean(FEncrypted);
			// Moves from the end of the written data to OldPosition + RecordSize, so the next
			// record starts on a slot boundary. With RecordSize 512, a record begun at 1024 leaves
			// the stream at 1536 however short its strings are.
			Stream.Seek(((OldPosition + FLogManager.RecordSize) - Stream.Position), TEDBStreamOrigin.orCurrent);
		}

		/// <summary>
		/// Reads the fields in the order Save wrote them; each string is read into a local and then
		/// stored back into its field.
		/// </summary>
		public void Load(TEDBMemoryStream Stream)
		{
			int OldPosition = 0;
			OldPosition = Stream.Position;
			FCategory = Stream.ReadInteger();
			FFunctionCode = Stream.ReadInteger();
			FErrorCode = Stream.ReadInteger();
			string TempFDescription = FDescription;
			Stream.ReadString(ref TempFDescription, false, 0);
			FDescription = TempFDescription;
			FDateTime = Stream.ReadLargeInt();
			FVersion = Stream.ReadCurrency();
			FBuild = Stream.ReadInteger();
			string TempFProductType = FProductType;
			Stream.ReadString(ref TempFProductType, false, 0);
			FProductType = TempFProductType;
			string TempFUserName = FUserName;
			Stream.ReadString(ref TempFUserName, false, 0);
			FUserName = TempFUserName;
			string TempFProcessName = FProcessName;
			Stream.ReadString(ref TempFProcessName, false, 0);
			FProcessName = TempFProcessName;
			FThreadID = Stream.ReadInteger();
			FSessionID = Stream.ReadInteger();
			string TempFSessionName = FSessionName;
			Stream.ReadString(ref TempFSessionName, false, 0);
			FSessionName = TempFSessionName;
			string TempFSessionDescription = FSessionDescription;
			Stream.ReadString(ref TempFSessionDescription, false, 0);
			FSessionDescription = TempFSessionDescription;
			string TempFAddress = FAddress;
			Stream.ReadString(ref TempFAddress, false, 0);
			FAddress = TempFAddress;
			FEncrypted = Stream.ReadBoolean();
			// Skips the rest of the slot that Save padded, so consecutive Load calls on
			// FReadStream step one record at a time.
			Stream.Seek(((OldPosition + FLogManager.RecordSize) - Stream.Position), TEDBStreamOrigin.orCurrent);
		}
		/// <summary>
		/// Free and the Delphi-style class members below forward to TObjectHelper.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return:TAliasType(typeof(TDelphiClass))]
		public TDelphiClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		/// <summary>
		/// The static class-level helpers take the class-reference object rather than an instance.
		/// </summary>
		[TMethod(4u)]
		public static string ClassName(@TTClass_TEDBLogEvent @Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static bool ClassNameIs(@TTClass_TEDBLogEvent @Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return:TAliasType(typeof(TDelphiClass))]
		public static TDelphiClass ClassParent(@TTClass_TEDBLogEvent @Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(4u)]
		public static Type ClassInfo(@TTClass_TEDBLogEvent @Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(4u)]
		public static bool InheritsFrom(@TTClass_TEDBLogEvent @Self, TDelphiClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(@TTClass_TEDBLogEvent @Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static string MethodName(@TTClass_TEDBLogEvent @Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		/// <summary>
		/// Class reference for TEDBLogEvent; Create needs a manager because every event is tied to
		/// one.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class @TTClass_TEDBLogEvent : TDelphiClass
		{
			public static Evberel.TelriTia.Data.Engine.TEDBLogEvent.@TTClass_TEDBLogEvent @Self = new Evberel.TelriTia.Data.Engine.TEDBLogEvent.@TTClass_TEDBLogEvent();
			public @TTClass_TEDBLogEvent()
			{
				FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBLogEvent).TypeHandle;
			}

			public virtual object Create(TEDBLogManager LogManagerToUse)
			{
				object Result = new Evberel.TelriTia.Data.Engine.TEDBLogEvent(LogManagerToUse);
				return Result;
			}
		}
	}

	/// <summary>
	/// Manages one log file. Open must be called before reading or writing, since every file access
	/// goes through FFileStream, which InternalOpen sets.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblogmgr")]
	public class TEDBLogManager : IDisposable
	{
		internal int FRecordSize;
		internal TEDBLog FLog;
		internal TEDBLockManager FLockManager;
		internal TEDBFileManager FFileManager;
		internal string FFileName;
		internal TEDBFileStream FFileStream;
		/// <summary>
		/// Upper bound in bytes checked by WriteEvent. It keeps its default 0 until set, and at 0
		/// every write wraps back to slot 1, so the file keeps a single slot.
		/// </summary>
		internal int FMaximumFileSize;
		/// <summary>
		/// 1-based slot for the next write and the value stored in the header; First starts reading
		/// from it.
		/// </summary>
		internal int FNextEventNumber;
		/// <summary>
		/// 1-based slot at which ReadEvents loads its next batch.
		/// </summary>
		internal int FNextEventReadNumber;
		/// <summary>
		/// Set once ReadEvents has wrapped from the end of the file back to slot 1 during the
		/// current pass; First clears it.
		/// </summary>
		internal bool FLoopedOnce;
		/// <summary>
		/// Holds only the 4-byte next-slot number; FReadStream buffers a batch of slots and
		/// FWriteStream holds one serialized record.
		/// </summary>
		internal TEDBMemoryStream FHeaderStream;
		internal TEDBMemoryStream FReadStream;
		internal TEDBMemoryStream FWriteStream;
		internal bool FOpened;
		internal bool FUpdating;
		/// <summary>
		/// Nesting depth of BeginRead calls; the read lock is released when EndRead brings it back
		/// to 0.
		/// </summary>
		internal int FReadLockCounter;
		internal TEDBLogNotifyEvent FLogEventsChanged;
		protected internal bool Disposed_;
		/// <summary>
		/// The header is a single integer, the next slot number; SaveHeader writes that same field.
		/// </summary>
		internal void LoadHeader()
		{
			FNextEventNumber = FHeaderStream.ReadInteger();
		}

		internal void SaveHeader()
		{
			FHeaderStream.WriteInteger(FNextEventNumber);
		}

		/// <summary>
		/// With an empty file nothing is read, so FNextEventNumber keeps its current value (1 on a
		/// fresh manager).
		/// </summary>
		internal void ReadHeader()
		{
			FFileStream.LockStream();
			try {
				if (FFileStream.Size > 0) {
					FFileStream.Seek(0, TEDBStreamOrigin.orBeginning);
					FHeaderStream.LoadFromStream(FFileStream, 4);
					FHeaderStream.Position = 0;
					LoadHeader();
				}
			} finally {
				FFileStream.UnlockStream();
			}
		}

		/// <summary>
		/// Rewrites the 4-byte header at offset 0 and flushes, so another manager calling
		/// ReadHeader sees the new next-slot number.
		/// </summary>
		internal void WriteHeader()
		{
			FFileStream.LockStream();
			try {
				FHeaderStream.Position = 0;
				SaveHeader();
				FFileStream.Seek(0, TEDBStreamOrigin.orBeginning);
				FHeaderStream.SaveToStream(FFileStream, 4);
				FFileStream.Flush();
			} finally {
				FFileStream.UnlockStream();
			}
		}

		/// <summary>
		/// Slot n starts at 4 + (n - 1) * FRecordSize. When the end of that slot would pass
		/// MaximumFileSize, the file is cut at the end of the previous slot and writing restarts at
		/// slot 1. With RecordSize 512 and a maximum of 10000, slot 19 ends at 9732 and is written;
		/// for slot 20, 10244 exceeds 10000, so the file is cut to 9732 and the record goes to
		/// offset 4.
		/// </summary>
		internal void WriteEvent()
		{
			FFileStream.LockStream();
			try {
				if ((4 + (FNextEventNumber * FRecordSize)) > FMaximumFileSize) {
					// Truncating here means reads that run to the end of the file stop at the last
					// slot of this cycle.
					FFileStream.Size = 4 + ((FNextEventNumber - 1) * FRecordSize);
					FNextEventNumber = 1;
				}
				FFileStream.Seek(4 + ((FNextEventNumber - 1) * FRecordSize), TEDBStreamOrigin.orBeginning);
				FWriteStream.SaveToStream(FFileStream, FRecordSize);
				FNextEventNumber++;
			} finally {
				FFileStream.UnlockStream();
			}
			// Raised after the stream is unlocked but, when reached from EndUpdate, while the
			// log's write and transaction locks are still held.
			DoLogEventsChanged();
		}

		/// <summary>
		/// Fills FReadStream with the next batch of whole slots: first from FNextEventReadNumber to
		/// the end of the file, then from slot 1 up to FNextEventNumber. It returns false when
		/// nothing is left, and LoadedRecords holds the byte count returned by LoadFromStream. With
		/// RecordSize 512, capacity 32256, 19 slots and next slot 5, the first call reads slots 5
		/// to 19 (7680 bytes, a short read that is kept). The next reads nothing at slot 20, wraps,
		/// and reads slots 1 to 4 (2048 bytes); the third gets LoadSize 0 and returns false.
		/// </summary>
		internal bool ReadEvents()
		{
			bool Result = default(bool);
			int LoadSize = 0;
			int LoadedRecords = 0;
			TEDBMemoryStream TranslateStream = default(TEDBMemoryStream);
			FFileStream.LockStream();
			try {
				TranslateStream = FReadStream;
				LoadedRecords = 0;
				while (true) {
					if (FLoopedOnce) {
						// After wrapping, only the slots before FNextEventNumber are still unread,
						// so the batch is capped by both those slots and the buffer's capacity.
						LoadSize = edbmath.Min((FNextEventNumber - FNextEventReadNumber) * FRecordSize, TranslateStream.Capacity);
					} else {
						// Before wrapping, the read asks for a full buffer and the end of the file
						// limits what arrives.
						LoadSize = TranslateStream.Capacity;
					}
					if (LoadSize > 0) {
						FFileStream.Seek(4 + ((FNextEventReadNumber - 1) * FRecordSize), TEDBStreamOrigin.orBeginning);
						LoadedRecords = TranslateStream.LoadFromStream(FFileStream, LoadSize);
						// A short read with no whole record means the end of the file was reached.
						// On the first pass it restarts from slot 1; otherwise it takes whatever was
						// read.
						if (LoadedRecords != LoadSize) {
							if (!FLoopedOnce && LoadedRecords < FRecordSize) {
								FNextEventReadNumber = 1;
								FLoopedOnce = true;
							} else {
								break;
							}
						} else {
							break;
						}
					} else {
						break;
					}
				}
				// The stream size is cut to the bytes actually read, so Next can spot an exhausted
				// batch by Position == Size; the read number advances by the whole slots read.
				if (LoadedRecords > 0) {
					TranslateStream.Size = LoadedRecords;
					TranslateStream.Position = 0;
					FNextEventReadNumber += LoadedRecords / FRecordSize;
					Result = true;
				} else {
					Result = false;
				}
			} finally {
				FFileStream.UnlockStream();
			}
			return Result;
		}

		/// <summary>
		/// Throws through UpdateError on a read-only log. Only the first call takes the transaction
		/// lock and re-reads the header, so the next slot number reflects other writers; a second
		/// call while updating does nothing, and a single EndUpdate ends it.
		/// </summary>
		internal void BeginUpdate()
		{
			if (FLog.ReadOnly) {
				UpdateError();
			}
			if (!FUpdating) {
				FLockManager.LockObject(FLog, TEDBLockType.ltTransaction, -1);
				ReadHeader();
				FUpdating = true;
			}
		}

		internal void EndUpdate()
		{
			if (FUpdating) {
				// The write lock is held only around the file writes. The event goes in before the
				// header, so the header stores the slot number WriteEvent has already advanced.
				FLockManager.LockObject(FLog, TEDBLockType.ltWrite, -1);
				try {
					WriteEvent();
					WriteHeader();
				} finally {
					FLockManager.UnlockObject(FLog, TEDBLockType.ltWrite);
				}
				FLockManager.UnlockObject(FLog, TEDBLockType.ltTransaction);
				FUpdating = false;
			}
		}

		/// <summary>
		/// Releases only the transaction lock; nothing is written, and FWriteStream keeps whatever
		/// was serialized.
		/// </summary>
		internal void CancelUpdate()
		{
			if (FUpdating) {
				FLockManager.UnlockObject(FLog, TEDBLockType.ltTransaction);
				FUpdating = false;
			}
		}

		internal void DoLogEventsChanged()
		{
			if (FLogEventsChanged != null) {
				FLogEventsChanged(FLog);
			}
		}

		protected internal int RecordSize {
			get {
				int Result = default(int);
				Result = FRecordSize;
				return Result;
			}
		}

		/// <summary>
		/// Overridable; the base returns FileName unchanged, and InternalOpen and Drop use the
		/// result.
		/// </summary>
		protected internal virtual string GetFullFileName()
		{
			string Result = default(string);
			Result = FFileName;
			return Result;
		}

		/// <summary>
		/// Always throws EEDBException with code 101, so BeginUpdate never continues on a read-only
		/// log.
		/// </summary>
		protected internal virtual void UpdateError()
		{
			throw new EEDBException(101, edbstring.FormatString("There was an error updating the %s %s (%s)", new string[] { FLog.TypeName, FLog.Name, "The file is read-only" }));
		}

		/// <summary>
		/// Creates the file when it is missing, leaving ReadOnly as it is. An existing file marked
		/// read-only makes the log read-only, but a read-only log is not made writable here.
		/// </summary>
		protected internal virtual void InternalOpen()
		{
			if (!(FFileManager.FileExists(FullFileName, true))) {
				FFileStream = FFileManager.CreateFile(FullFileName, false, false, false);
			} else {
				FFileStream = FFileManager.OpenFile(FullFileName, false, false, false);
				if (!FLog.ReadOnly) {
					FLog.ReadOnly = FFileStream.MarkedReadOnly;
				}
			}
		}

		protected internal virtual void InternalClose()
		{
			// FreeAndNil takes an object by ref, so the stream passes through a local and the
			// field receives the cleared result.
			object TempFileStream = FFileStream;
			edbcommon.FreeAndNil(ref TempFileStream);
			FFileStream = TempFileStream as TEDBFileStream;
		}

		//TEDBLogManager
		public TEDBLogManager(TEDBLog LogToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse)
		{
			FLog = LogToManage;
			FLockManager = LockManagerToUse;
			FFileManager = FileManagerToUse;
			FRecordSize = 512 * edbstring.CharSize(FLockManager.ConfigObject.ConfigCharacterSet);
			FHeaderStream = new TEDBMemoryStream(FLockManager.ConfigObject.ConfigCharacterSet);
			FHeaderStream.Size = 4;
			FReadStream = new TEDBMemoryStream(FLockManager.ConfigObject.ConfigCharacterSet);
			FReadStream.Capacity = 32768 - FRecordSize;
			FWriteStream = new TEDBMemoryStream(FLockManager.ConfigObject.ConfigCharacterSet);
			FWriteStream.Capacity = FRecordSize;
			FNextEventNumber = 1;
			FNextEventReadNumber = 1;
		}

		/// <summary>
		/// Closes the file before freeing the buffers; Disposed_ makes later calls do nothing.
		/// </summary>
		public virtual void Dispose()
		{
			if (!Disposed_) {
				Close();
				object TempWriteStream = FWriteStream;
				edbcommon.FreeAndNil(ref TempWriteStream);
				FWriteStream = TempWriteStream as TEDBMemoryStream;
				object TempReadStream = FReadStream;
				edbcommon.FreeAndNil(ref TempReadStream);
				FReadStream = TempReadStream as TEDBMemoryStream;
				object TempHeaderStream = FHeaderStream;
				edbcommon.FreeAndNil(ref TempHeaderStream);
				FHeaderStream = TempHeaderStream as TEDBMemoryStream;
				Disposed_ = true;
			}
		}

		[Browsable(false)]
		public TEDBLog Log {
			get {
				TEDBLog Result = default(TEDBLog);
				Result = FLog;
				return Result;
			}
		}

		[Browsable(false)]
		public TEDBFileManager FileManager {
			get {
				TEDBFileManager Result = default(TEDBFileManager);
				Result = FFileManager;
				return Result;
			}
		}

		[Browsable(false)]
		public TEDBLockManager LockManager {
			get {
				TEDBLockManager Result = default(TEDBLockManager);
				Result = FLockManager;
				return Result;
			}
		}

		[Browsable(false)]
		public string FileName {
			get {
				string Result = default(string);
				Result = FFileName;
				return Result;
			}
			set {
				FFileName = value;
			}
		}

		[Browsable(false)]
		public int MaximumFileSize {
			get {
				int Result = default(int);
				Result = FMaximumFileSize;
				return Result;
			}
			set {
				FMaximumFileSize = value;
			}
		}

		[Browsable(false)]
		public string FullFileName {
			get {
				string Result = default(string);
				Result = GetFullFileName();
				return Result;
			}
		}

		[Browsable(false)]
		public bool Opened {
			get {
				bool Result = default(bool);
				Result = FOpened;
				return Result;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBLogNotifyEvent get_LogEventsChanged()
		{
			TEDBLogNotifyEvent Result = default(TEDBLogNotifyEvent);
			Result = FLogEventsChanged;
			return Result;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_LogEventsChanged(TEDBLogNotifyEvent Value)
		{
			FLogEventsChanged = Value;
		}

		/// <summary>
		/// The event holds one handler: add replaces any existing one, and remove clears it
		/// whatever handler is passed.
		/// </summary>
		[Browsable(false)]
		public event TEDBLogNotifyEvent LogEventsChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				set_LogEventsChanged(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				set_LogEventsChanged(null);
			}
		}

		/// <summary>
		/// Repeat calls while opened do nothing; Close likewise does nothing when not opened.
		/// </summary>
		public void Open()
		{
			if (!FOpened) {
				InternalOpen();
				FOpened = true;
			}
		}

		public void Close()
		{
			if (FOpened) {
				InternalClose();
				FOpened = false;
			}
		}

		/// <summary>
		/// Closes first so the file stream is released before the file is deleted.
		/// </summary>
		public void Drop()
		{
			Close();
			FFileManager.DeleteFile(FullFileName);
		}

		/// <summary>
		/// Detects another writer by comparing the header's next slot number before and after
		/// ReadHeader; when it differs, the change event is raised and true is returned. It needs
		/// an open file.
		/// </summary>
		public bool CheckForChanges()
		{
			bool Result = default(bool);
			int OriginalNextEventNumber = 0;
			Result = false;
			OriginalNextEventNumber = FNextEventNumber;
			ReadHeader();
			if (FNextEventNumber != OriginalNextEventNumber) {
				Result = true;
				DoLogEventsChanged();
			}
			return Result;
		}

		/// <summary>
		/// When LockObject returns true, the nesting count goes up and the header is re-read; if
		/// that throws, the count and lock are rolled back before rethrowing. When it returns
		/// false, only the count goes up, with no header refresh.
		/// </summary>
		public void BeginRead()
		{
			if (FLockManager.LockObject(FLog, TEDBLockType.ltRead, -1)) {
				FReadLockCounter++;
				try {
					CheckForChanges();
				} catch {
					FReadLockCounter--;
					FLockManager.UnlockObject(FLog, TEDBLockType.ltRead);
					throw;
				}
			} else {
				FReadLockCounter++;
			}
		}

		/// <summary>
		/// Pairs with BeginRead; the read lock is released only when the count returns to 0.
		/// </summary>
		public void EndRead()
		{
			FReadLockCounter--;
			if (FReadLockCounter == 0) {
				FLockManager.UnlockObject(FLog, TEDBLockType.ltRead);
			}
		}

		/// <summary>
		/// BeginUpdate is called outside the try, so a failure inside it does not reach
		/// CancelUpdate; failures while saving or writing cancel the update and rethrow.
		/// </summary>
		public void LogEvent(TEDBLogEvent LogEvent)
		{
			BeginUpdate();
			try {
				FWriteStream.Position = 0;
				LogEvent.Save(FWriteStream);
				// Rewound after Save left it at the end of the slot, before EndUpdate has
				// WriteEvent copy FRecordSize bytes of it into the file.
				FWriteStream.Position = 0;
				EndUpdate();
			} catch {
				CancelUpdate();
				throw;
			}
		}

		/// <summary>
		/// Starts at FNextEventNumber, the slot after the last one written, which in a wrapped file
		/// holds the oldest surviving event. In a file that never wrapped, that slot lies past the
		/// end, so ReadEvents wraps straight to slot 1. The number is the one ReadHeader last
		/// loaded, so calling BeginRead first gives the current value.
		/// </summary>
		public bool First(TEDBLogEvent LogEvent)
		{
			bool Result = default(bool);
			FFileStream.LockStream();
			try {
				FLoopedOnce = false;
				FNextEventReadNumber = FNextEventNumber;
				Result = ReadEvents();
				if (Result) {
					LogEvent.Load(FReadStream);
				}
			} finally {
				FFileStream.UnlockStream();
			}
			return Result;
		}

		/// <summary>
		/// Loads from the current batch until its position reaches its size, then fetches another
		/// batch; returns false once ReadEvents finds no unread slots.
		/// </summary>
		public bool Next(TEDBLogEvent LogEvent)
		{
			bool Result = default(bool);
			TEDBFileStream LockedStream;
			Result = false;
			// Keeps the locked stream in a local so the finally unlocks that same object.
			LockedStream = FFileStream;
			LockedStream.LockStream();
			try {
				if (FReadStream.Position == FReadStream.Size) {
					if (ReadEvents()) {
						LogEvent.Load(FReadStream);
						Result = true;
					}
				} else {
					LogEvent.Load(FReadStream);
					Result = true;
				}
			} finally {
				LockedStream.UnlockStream();
			}
			return Result;
		}
		/// <summary>
		/// Free and the Delphi-style class members below forward to TObjectHelper.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return:TAliasType(typeof(TDelphiClass))]
		public TDelphiClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(4u)]
		public static string ClassName(ki @Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static bool ClassNameIs(ki @Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return:TAliasType(typeof(TDelphiClass))]
		public static TDelphiClass ClassParent(ki @Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(4u)]
		public static Type ClassInfo(ki @Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(4u)]
		public static bool InheritsFrom(ki @Self, TDelphiClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(ki @Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static string MethodName(ki @Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		/// <summary>
		/// Class reference for TEDBLogManager; both factories build a plain manager from the same
		/// three arguments.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class ki : TDelphiClass
		{
			public static Evberel.TelriTia.Data.Engine.TEDBLogManager.ki agw = new Evberel.TelriTia.Data.Engine.TEDBLogManager.ki();
			public ki()
			{
				FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBLogManager).TypeHandle;
			}

			public virtual object Create(TEDBLog LogToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse)
			{
				object Result = new Evberel.TelriTia.Data.Engine.TEDBLogManager(LogToManage, LockManagerToUse, FileManagerToUse);
				return Result;
			}

			/// <summary>
			/// Class-reference constructor of a log manager that belongs to a local session
			/// manager; the base manager has no session, so it is created without one.
			/// </summary>
			public virtual object xg(TEDBLog LogToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse)
			{
				object Result = new Evberel.TelriTia.Data.Engine.TEDBLogManager(LogToManage, LockManagerToUse, FileManagerToUse);
				return Result;
			}
		}
	}
}
