/*
 * Holds one log entry's fields, turns its numeric category and function code into names, and
 * copies, compares and serializes the entry. Save and Load handle the fields in the same fixed
 * order, and both finish by moving the stream to 1024 bytes past where they began. Each entry
 * therefore fills one fixed-size slot, and entries written back to back can be read back in
 * sequence. The nested MetaClass is a class-reference object whose sp method creates a fresh
 * entry. The static class-level helpers forward straight to TObjectHelper.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using edbfunc;
using edbstring;
using edbmath;
using edbcommon;
namespace edblogmgr
{
	[Borland.Delphi.TUnitName("edblogmgr")]
	public class TEDBLogEvent
	{
		/// <summary>
		/// Class-reference object for TEDBLogEvent; its static constructor builds the one shared
		/// Instance, and sp returns a new entry with every field at its default value.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaClass : g
		{
			public static TEDBLogEvent.MetaClass Instance;
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBLogEvent).TypeHandle;
			}
			public virtual object sp()
			{
				object Result = new TEDBLogEvent();
				return Result;
			}
			static MetaClass()
			{
				TEDBLogEvent.MetaClass.Instance = new TEDBLogEvent.MetaClass();
				// Forces TEDBLogEvent's own static constructor, and through it the edblogmgr
				// unit's class constructor, to run before the metaclass is first used.
				RuntimeHelpers.RunClassConstructor(typeof(TEDBLogEvent).TypeHandle);
			}
		}
		
		/// <summary>
		/// Only 0, 1 and 2 have names in GetCategoryName; any other value is still stored, compared
		/// and saved, but its name comes back empty.
		/// </summary>
		internal int FCategory;
		internal int FFunctionCode;
		internal int FErrorCode;
		internal string FErrorMsg;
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
		/// Maps FCategory through the switch: for example 1 gives "Warning", while 3 or -1 match no
		/// case and return the initial empty string.
		/// </summary>
		internal string GetCategoryName()
		{
			string Result = "";
			switch (FCategory)
			{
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
			// The code-to-name table lives in the edbfunc unit, so adding a function name means
			// changing it there.
			string Result = edbfunc.Units.edbfunc.GetFunctionNameForCode(FFunctionCode);
			return Result;
		}
		
		[Browsable(false)]
		public int Category
		{
			get
			{
				int Result = FCategory;
				return Result;
			}
			set
			{
				FCategory = value;
			}
		}
		
		[Browsable(false)]
		public string CategoryName
		{
			get
			{
				string Result = GetCategoryName();
				return Result;
			}
		}
		
		[Browsable(false)]
		public int FunctionCode
		{
			get
			{
				int Result = FFunctionCode;
				return Result;
			}
			set
			{
				FFunctionCode = value;
			}
		}
		
		[Browsable(false)]
		public string FunctionName
		{
			get
			{
				string Result = GetFunctionName();
				return Result;
			}
		}
		
		[Browsable(false)]
		public int ErrorCode
		{
			get
			{
				int Result = FErrorCode;
				return Result;
			}
			set
			{
				FErrorCode = value;
			}
		}
		
		[Browsable(false)]
		public string ErrorMsg
		{
			get
			{
				string Result = FErrorMsg;
				return Result;
			}
			set
			{
				FErrorMsg = value;
			}
		}
		
		[Browsable(false)]
		public long DateTime
		{
			get
			{
				long Result = FDateTime;
				return Result;
			}
			set
			{
				FDateTime = value;
			}
		}
		
		[Browsable(false)]
		public Currency Version
		{
			get
			{
				Currency Result = FVersion;
				return Result;
			}
			set
			{
				FVersion = value;
			}
		}
		
		[Browsable(false)]
		public int Build
		{
			get
			{
				int Result = FBuild;
				return Result;
			}
			set
			{
				FBuild = value;
			}
		}
		
		[Browsable(false)]
		public string ProductType
		{
			get
			{
				string Result = FProductType;
				return Result;
			}
			set
			{
				FProductType = value;
			}
		}
		
		[Browsable(false)]
		public string UserName
		{
			get
			{
				string Result = FUserName;
				return Result;
			}
			set
			{
				FUserName = value;
			}
		}
		
		[Browsable(false)]
		public string ProcessName
		{
			get
			{
				string Result = FProcessName;
				return Result;
			}
			set
			{
				FProcessName = value;
			}
		}
		
		[Browsable(false)]
		public int ThreadID
		{
			get
			{
				int Result = FThreadID;
				return Result;
			}
			set
			{
				FThreadID = value;
			}
		}
		
		[Browsable(false)]
		public int SessionID
		{
			get
			{
				int Result = FSessionID;
				return Result;
			}
			set
			{
				FSessionID = value;
			}
		}
		
		[Browsable(false)]
		public string SessionName
		{
			get
			{
				string Result = FSessionName;
				return Result;
			}
			set
			{
				FSessionName = value;
			}
		}
		
		[Browsable(false)]
		public string SessionDescription
		{
			get
			{
				string Result = FSessionDescription;
				return Result;
			}
			set
			{
				FSessionDescription = value;
			}
		}
		
		[Browsable(false)]
		public string Address
		{
			get
			{
				string Result = FAddress;
				return Result;
			}
			set
			{
				FAddress = value;
			}
		}
		
		[Browsable(false)]
		public bool Encrypted
		{
			get
			{
				bool Result = FEncrypted;
				return Result;
			}
			set
			{
				FEncrypted = value;
			}
		}
		
		/// <summary>
		/// Copies every field from FromEvent; strings end up referring to the same immutable
		/// instances. FromEvent must not be null, or the first field read throws
		/// NullReferenceException.
		/// </summary>
		public void Assign(TEDBLogEvent FromEvent)
		{
			FCategory = FromEvent.FCategory;
			FFunctionCode = FromEvent.FFunctionCode;
			FErrorCode = FromEvent.FErrorCode;
			FErrorMsg = FromEvent.FErrorMsg;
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
		/// Returns true only when every integer, long, boolean and Currency field matches exactly
		/// and every string matches under edbstring's SameString. A single difference, such as
		/// ThreadID 12 against 13, gives false. A null EventToCompare throws on the first field
		/// read.
		/// </summary>
		public bool Compare(TEDBLogEvent EventToCompare)
		{
			bool Result = true;
			if (FCategory != EventToCompare.FCategory || FFunctionCode != EventToCompare.FFunctionCode || FErrorCode != EventToCompare.FErrorCode || !edbstring.Units.edbstring.SameString(FErrorMsg, EventToCompare.FErrorMsg) || FDateTime != EventToCompare.FDateTime || FVersion != EventToCompare.FVersion || FBuild != EventToCompare.FBuild || !edbstring.Units.edbstring.SameString(FProductType, EventToCompare.FProductType) || !edbstring.Units.edbstring.SameString(FAddress, EventToCompare.FAddress) || FEncrypted != EventToCompare.FEncrypted || !edbstring.Units.edbstring.SameString(FUserName, EventToCompare.FUserName) || !edbstring.Units.edbstring.SameString(FProcessName, EventToCompare.FProcessName) || FThreadID != EventToCompare.FThreadID || FSessionID != EventToCompare.FSessionID || !edbstring.Units.edbstring.SameString(FSessionName, EventToCompare.FSessionName) || !edbstring.Units.edbstring.SameString(FSessionDescription, EventToCompare.FSessionDescription) || !edbstring.Units.edbstring.SameString(FAddress, EventToCompare.FAddress) || FEncrypted != EventToCompare.FEncrypted)
			{
				Result = false;
			}
			return Result;
		}
		
		/// <summary>
		/// Writes the fields in a fixed order and caps each string: 300 characters for the error
		/// text, 10 for product type, 30 each for user, process and session names, 60 for the
		/// description and 16 for the address. The ?. and ?? fallback passes a length of 0 for a
		/// null string. Load must read in exactly this order.
		/// </summary>
		public void Save(TEDBMemoryStream Stream)
		{
			int Start = Stream.Position;
			Stream.WriteInteger(FCategory);
			Stream.WriteInteger(FFunctionCode);
			Stream.WriteInteger(FErrorCode);
			// For example, a 450-character message writes only its first 300 characters, so Load
			// returns the shortened text and Compare against the original then gives false.
			Stream.WriteString(FErrorMsg, edbmath.Units.edbmath.Min(300, FErrorMsg?.Length ?? 0), false);
			Stream.WriteLargeInt(FDateTime);
			Stream.WriteCurrency(FVersion);
			Stream.WriteInteger(FBuild);
			Stream.WriteString(FProductType, edbmath.Units.edbmath.Min(10, FProductType?.Length ?? 0), false);
			Stream.WriteString(FUserName, edbmath.Units.edbmath.Min(30, FUserName?.Length ?? 0), false);
			Stream.WriteString(FProcessName, edbmath.Units.edbmath.Min(30, FProcessName?.Length ?? 0), false);
			Stream.WriteInteger(FThreadID);
			Stream.WriteInteger(FSessionID);
			Stream.WriteString(FSessionName, edbmath.Units.edbmath.Min(30, FSessionName?.Length ?? 0), false);
			Stream.WriteString(FSessionDescription, edbmath.Units.edbmath.Min(60, FSessionDescription?.Length ?? 0), false);
			Stream.WriteString(FAddress, edbmath.Units.edbmath.Min(16, FAddress?.Length ?? 0), false);
			Stream.WriteBoolean(FEncrypted);
			// Moves forward from the current position to Start + 1024, however much the fields
			// took. With Start 2048 and Position 2300 after writing, the offset is 772 and the
			// stream ends at 3072, where the next slot begins.
			Stream.Seek(Start + 1024 - Stream.Position, TEDBStreamOrigin.soFromCurrent);
		}
		
		/// <summary>
		/// Reads the fields back in the order Save wrote them. A change to the order or the types
		/// on one side must be matched on the other, or every later field is misread.
		/// </summary>
		public void Load(TEDBMemoryStream Stream)
		{
			int Start = Stream.Position;
			FCategory = Stream.ReadInteger();
			FFunctionCode = Stream.ReadInteger();
			FErrorCode = Stream.ReadInteger();
			Stream.ReadString(ref FErrorMsg, false);
			FDateTime = Stream.ReadLargeInt();
			FVersion = Stream.ReadCurrency();
			FBuild = Stream.ReadInteger();
			Stream.ReadString(ref FProductType, false);
			Stream.ReadString(ref FUserName, false);
			Stream.ReadString(ref FProcessName, false);
			FThreadID = Stream.ReadInteger();
			FSessionID = Stream.ReadInteger();
			Stream.ReadString(ref FSessionName, false);
			Stream.ReadString(ref FSessionDescription, false);
			Stream.ReadString(ref FAddress, false);
			FEncrypted = Stream.ReadBoolean();
			// Skips whatever the slot has left after the fields, so the next Load starts exactly
			// 1024 bytes after this one's Start.
			Stream.Seek(Start + 1024 - Stream.Position, TEDBStreamOrigin.soFromCurrent);
		}
		
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		[return: TAliasType(typeof(g))]
		public g ClassType()
		{
			g Result = TObjectHelper.ClassType(this);
			return Result;
		}
		
		/// <summary>
		/// Static forms of class-level methods: the metaclass instance is passed in as Self, and
		/// the call goes through to TObjectHelper unchanged.
		/// </summary>
		[TMethodAttribute(4u)]
		public static string ClassName(TEDBLogEvent.MetaClass Self)
		{
			string Result = TObjectHelper.ClassName(Self);
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static bool ClassNameIs(TEDBLogEvent.MetaClass Self, [In] string Name)
		{
			bool Result = TObjectHelper.ClassNameIs(Self, Name);
			return Result;
		}
		
		[TMethodAttribute(4u)]
		[return: TAliasType(typeof(g))]
		public static g ClassParent(TEDBLogEvent.MetaClass Self)
		{
			g Result = TObjectHelper.ClassParent(Self);
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static System.Type ClassInfo(TEDBLogEvent.MetaClass Self)
		{
			System.Type Result = TObjectHelper.ClassInfo(Self);
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static bool InheritsFrom(TEDBLogEvent.MetaClass Self, g AClass)
		{
			bool Result = TObjectHelper.InheritsFrom(Self, AClass);
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static MemberInfo MethodAddress(TEDBLogEvent.MetaClass Self, [In] string AName)
		{
			MemberInfo Result = TObjectHelper.MethodAddress(Self, AName);
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static string MethodName(TEDBLogEvent.MetaClass Self, MemberInfo ACode)
		{
			string Result = TObjectHelper.MethodName(Self, ACode);
			return Result;
		}
		
		public object FieldAddress([In] string AName)
		{
			object Result = TObjectHelper.FieldAddress(this, AName);
			return Result;
		}
		
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		
		/// <summary>
		/// Runs the edblogmgr unit's class constructor the first time TEDBLogEvent is touched, so
		/// unit-level setup is done before any use of the class.
		/// </summary>
		static TEDBLogEvent()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edblogmgr.Units.edblogmgr).TypeHandle);
		}
	}
}
