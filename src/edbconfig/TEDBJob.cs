/*
 * Holds one scheduled job's settings: the user it runs as, a category, a run type, a date and time
 * window, an interval, weekday and month flags, day-of-month rules, the job's routine and its last
 * run time. Every Set method marks Modified only when the value really changes. Save and Load
 * stream the same fields in one fixed order that must stay in step. RequiresScheduling checks
 * these settings against the current timestamp to decide whether the job is due. GetLockOffset and
 * GetLockRange give each lock slot its own 4096-wide range.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbcommon;
using edbconfig;
using edbconfig.Units;
using edbdatetime;
using edbdatetime.Units;
using edbexpr;
using edbstring;
using edbstring.Units;

namespace edbconfig
{
	[TUnitName("edbconfig")]
	public class TEDBJob : TEDBConfigObject, IDisposable
	{
		/// <summary>
		/// Cached user resolved lazily from FRunUserName by GetRunUser; ResetReferences clears it,
		/// and Assign, Save and Load carry only the name.
		/// </summary>
		internal TEDBUser FRunUser;

		internal String FRunUserName;

		internal String FRunCategory;

		internal int FRunType;

		internal int FStartDate;

		internal int FEndDate;

		internal int FStartTime;

		internal int FEndTime;

		internal int FInterval;

		/// <summary>
		/// Seven weekday flags, addressed 1-based through Days, so index 1 maps to element 0; run
		/// types 2 and 5 look one up by ISODayOfWeek minus one.
		/// </summary>
		internal bool[] FDays = new bool[7];

		internal int FDayNumber;

		internal int FDayOfMonth;

		internal int FDayOfWeek;

		/// <summary>
		/// Twelve month flags, addressed 1-based; run type 3 fires only in months whose flag is
		/// set.
		/// </summary>
		internal bool[] FMonths = new bool[12];

		internal TEDBJobRoutine FDefinition;

		/// <summary>
		/// Run type 0 fires only while this is 0, and run types 1, 2, 4 and 5 measure days or weeks
		/// from it.
		/// </summary>
		internal long FLastRun;

		/// <summary>
		/// Runtime flag only: its setter does not mark Modified, and Save, Load and Assign leave it
		/// alone.
		/// </summary>
		internal bool FInProgress;

		internal int FLockSlot;

		protected internal bool Disposed_;

		/// <summary>
		/// Looks the user up by name on first access and falls back to Config.SystemUser when no
		/// user matches, so a job whose user is gone runs as the system user. The result stays
		/// cached until ResetReferences clears it.
		/// </summary>
		internal TEDBUser GetRunUser()
		{
			if (FRunUser == null)
			{
				FRunUser = Config.Users.FindByName(FRunUserName, false) as TEDBUser;
				if (FRunUser == null)
				{
					FRunUser = Config.SystemUser;
				}
			}
			TEDBUser Result = FRunUser;
			return Result;
		}

		/// <summary>
		/// Always replaces the cached user, but marks Modified only when the new name differs from
		/// the stored one under SameString, so choosing the same user again is not a change.
		/// </summary>
		internal void SetRunUser(TEDBUser Value)
		{
			FRunUser = Value;
			if (!edbstring.Units.edbstring.SameString(FRunUser.Name, FRunUserName))
			{
				FRunUserName = FRunUser.Name;
				Modified = true;
			}
		}

		internal void SetRunCategory(String Value)
		{
			if (!edbstring.Units.edbstring.SameString(Value, FRunCategory))
			{
				FRunCategory = Value;
				Modified = true;
			}
		}

		internal void SetRunType(int Value)
		{
			if (Value != FRunType)
			{
				FRunType = Value;
				Modified = true;
			}
		}

		internal void SetStartDate(int Value)
		{
			if (Value != FStartDate)
			{
				FStartDate = Value;
				Modified = true;
			}
		}

		internal void SetEndDate(int Value)
		{
			if (Value != FEndDate)
			{
				FEndDate = Value;
				Modified = true;
			}
		}

		internal void SetStartTime(int Value)
		{
			if (Value != FStartTime)
			{
				FStartTime = Value;
				Modified = true;
			}
		}

		internal void SetEndTime(int Value)
		{
			if (Value != FEndTime)
			{
				FEndTime = Value;
				Modified = true;
			}
		}

		internal void SetInterval(int Value)
		{
			if (Value != FInterval)
			{
				FInterval = Value;
				Modified = true;
			}
		}

		/// <summary>
		/// Index runs 1 to 7; 0 or 8 falls outside the array and throws.
		/// </summary>
		internal bool GetDays(int Index)
		{
			bool Result = FDays[Index - 1];
			return Result;
		}

		internal void SetDays(int Index, bool Value)
		{
			if (Value != FDays[Index - 1])
			{
				FDays[Index - 1] = Value;
				Modified = true;
			}
		}

		/// <summary>
		/// Joins the short names of the set weekdays in order with ", ". With days 1 and 3 set it
		/// yields SHORT_DAYNAMES[0] + ", " + SHORT_DAYNAMES[2]; with none set it returns an empty
		/// string. GetMonthNames does the same over twelve months.
		/// </summary>
		internal String GetDayNames()
		{
			int n;
			String Result = "";
			n = 1;
			do
			{
				if (FDays[n - 1])
				{
					if (String.IsNullOrEmpty(Result))
					{
						Result = edbconfig.Units.edbconfig.SHORT_DAYNAMES[n - 1];
					}
					else
					{
						Result = String.Concat(Result, ",", " ", edbconfig.Units.edbconfig.SHORT_DAYNAMES[n - 1]);
					}
				}
				n++;
			}
			while (n != 8);
			return Result;
		}

		internal void SetDayNumber(int Value)
		{
			if (Value != FDayNumber)
			{
				FDayNumber = Value;
				Modified = true;
			}
		}

		internal void SetDayOfMonth(int Value)
		{
			if (Value != FDayOfMonth)
			{
				FDayOfMonth = Value;
				Modified = true;
			}
		}

		/// <summary>
		/// Both FDayOfMonth and FDayOfWeek must be at least 1 here, because each is used minus one
		/// as an array index.
		/// </summary>
		internal String GetDayOfMonthName()
		{
			String Result = String.Concat(String.Concat(edbconfig.Units.edbconfig.DAYOFMONTH_NAMES[FDayOfMonth - 1], " "), edbconfig.Units.edbconfig.SHORT_DAYNAMES[FDayOfWeek - 1]);
			return Result;
		}

		internal void SetDayOfWeek(int Value)
		{
			if (Value != FDayOfWeek)
			{
				FDayOfWeek = Value;
				Modified = true;
			}
		}

		internal bool GetMonths(int Index)
		{
			bool Result = FMonths[Index - 1];
			return Result;
		}

		internal void SetMonths(int Index, bool Value)
		{
			if (Value != FMonths[Index - 1])
			{
				FMonths[Index - 1] = Value;
				Modified = true;
			}
		}

		internal String GetMonthNames()
		{
			int n;
			String Result = "";
			n = 1;
			do
			{
				if (FMonths[n - 1])
				{
					if (String.IsNullOrEmpty(Result))
					{
						Result = edbconfig.Units.edbconfig.SHORT_MONTHNAMES[n - 1];
					}
					else
					{
						Result = String.Concat(Result, ",", " ", edbconfig.Units.edbconfig.SHORT_MONTHNAMES[n - 1]);
					}
				}
				n++;
			}
			while (n != 13);
			return Result;
		}

		internal void SetLastRun(long Value)
		{
			if (Value != FLastRun)
			{
				FLastRun = Value;
				Modified = true;
			}
		}

		internal void SetLockSlot(int Value)
		{
			if (Value != FLockSlot)
			{
				FLockSlot = Value;
				Modified = true;
			}
		}

		protected internal override String GetTypeName()
		{
			String Result = "job";
			return Result;
		}

		protected internal virtual void InvalidDayNumberError()
		{
			ValidateError(
						  edbstring.Units.edbstring.FormatString(
									   "Day number for month must be between %s and %s", new String[] { edbstring.Units.edbstring.IntToString(1), edbstring.Units.edbstring.IntToString(31) }),
						  0, 0
				);
		}

		/// <summary>
		/// Dropping the cached user makes GetRunUser look the name up again on its next call.
		/// </summary>
		protected internal override void ResetReferences()
		{
			FRunUser = null;
		}

		public TEDBJob(TEDBConfig OwnerConfig) 
			: base(OwnerConfig)
		{
			FDefinition = new TEDBJobRoutine(this);
		}

		/// <summary>
		/// Disposed_ makes repeat calls do nothing. FreeAndNil takes an Object by ref, so the
		/// routine passes through a temporary and is cast back into FDefinition.
		/// </summary>
		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				Object TempValue_ = FDefinition;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempValue_);
				FDefinition = TempValue_ as TEDBJobRoutine;
				Disposed_ = true;
			}
		}

		[Browsable(false)]
		public TEDBUser RunUser
		{
			get
			{
				TEDBUser result = GetRunUser();
				return result;
			}
			set
			{
				SetRunUser(value);
			}
		}

		[Browsable(false)]
		public String RunCategory
		{
			get
			{
				String result = FRunCategory;
				return result;
			}
			set
			{
				SetRunCategory(value);
			}
		}

		[Browsable(false)]
		public int RunType
		{
			get
			{
				int result = FRunType;
				return result;
			}
			set
			{
				SetRunType(value);
			}
		}

		[Browsable(false)]
		public int StartDate
		{
			get
			{
				int result = FStartDate;
				return result;
			}
			set
			{
				SetStartDate(value);
			}
		}

		[Browsable(false)]
		public int EndDate
		{
			get
			{
				int result = FEndDate;
				return result;
			}
			set
			{
				SetEndDate(value);
			}
		}

		[Browsable(false)]
		public int StartTime
		{
			get
			{
				int result = FStartTime;
				return result;
			}
			set
			{
				SetStartTime(value);
			}
		}

		[Browsable(false)]
		public int EndTime
		{
			get
			{
				int result = FEndTime;
				return result;
			}
			set
			{
				SetEndTime(value);
			}
		}

		[Browsable(false)]
		public int Interval
		{
			get
			{
				int result = FInterval;
				return result;
			}
			set
			{
				SetInterval(value);
			}
		}

		[IndexerName("Days")]
		[Browsable(false)]
		public bool this[int Index]
		{
			get
			{
				bool result = GetDays(Index);
				return result;
			}
			set
			{
				SetDays(Index, value);
			}
		}

		[Browsable(false)]
		public String DayNames
		{
			get
			{
				String result = GetDayNames();
				return result;
			}
		}

		[Browsable(false)]
		public int DayNumber
		{
			get
			{
				int result = FDayNumber;
				return result;
			}
			set
			{
				SetDayNumber(value);
			}
		}

		[Browsable(false)]
		public int DayOfMonth
		{
			get
			{
				int result = FDayOfMonth;
				return result;
			}
			set
			{
				SetDayOfMonth(value);
			}
		}

		[Browsable(false)]
		public String DayOfMonthName
		{
			get
			{
				String result = GetDayOfMonthName();
				return result;
			}
		}

		[Browsable(false)]
		public int DayOfWeek
		{
			get
			{
				int result = FDayOfWeek;
				return result;
			}
			set
			{
				SetDayOfWeek(value);
			}
		}

		/// <summary>
		/// Months uses explicit get_ and set_ methods because a second indexer taking one int would
		/// clash with the Days indexer's signature.
		/// </summary>
		[SpecialName]
		public bool get_Months(int Index)
		{
			bool result = GetMonths(Index);
			return result;
		}

		[SpecialName]
		public void set_Months(int Index, bool Value)
		{
			SetMonths(Index, Value);
		}

		[Browsable(false)]
		public String MonthNames
		{
			get
			{
				String result = GetMonthNames();
				return result;
			}
		}

		[Browsable(false)]
		public TEDBJobRoutine Definition
		{
			get
			{
				TEDBJobRoutine result = FDefinition;
				return result;
			}
		}

		[Browsable(false)]
		public long LastRun
		{
			get
			{
				long result = FLastRun;
				return result;
			}
			set
			{
				SetLastRun(value);
			}
		}

		[Browsable(false)]
		public bool InProgress
		{
			get
			{
				bool result = FInProgress;
				return result;
			}
			set
			{
				FInProgress = value;
			}
		}

		[Browsable(false)]
		public int LockSlot
		{
			get
			{
				int result = FLockSlot;
				return result;
			}
			set
			{
				SetLockSlot(value);
			}
		}

		/// <summary>
		/// Copies every persisted setting, including the routine through FDefinition.Assign, but
		/// not the cached FRunUser, which GetRunUser re-resolves from the copied name, and not
		/// FInProgress. Fields are written directly, so the copy itself does not set Modified.
		/// </summary>
		public override void Assign(TEDBConfigObject FromObject)
		{
			base.Assign(FromObject);
			if (FromObject is TEDBJob)
			{
				FRunUserName = (FromObject as TEDBJob).FRunUserName;
				FRunCategory = (FromObject as TEDBJob).FRunCategory;
				FRunType = (FromObject as TEDBJob).FRunType;
				FStartDate = (FromObject as TEDBJob).FStartDate;
				FEndDate = (FromObject as TEDBJob).FEndDate;
				FStartTime = (FromObject as TEDBJob).FStartTime;
				FEndTime = (FromObject as TEDBJob).FEndTime;
				FInterval = (FromObject as TEDBJob).FInterval;
				Array.Copy((Array)(FromObject as TEDBJob).FDays, (Array)FDays, 7);
				FDayNumber = (FromObject as TEDBJob).FDayNumber;
				FDayOfMonth = (FromObject as TEDBJob).FDayOfMonth;
				FDayOfWeek = (FromObject as TEDBJob).FDayOfWeek;
				Array.Copy((Array)(FromObject as TEDBJob).FMonths, (Array)FMonths, 12);
				FDefinition.Assign((FromObject as TEDBJob).FDefinition);
				FLastRun = (FromObject as TEDBJob).FLastRun;
				FLockSlot = (FromObject as TEDBJob).FLockSlot;
			}
		}

		/// <summary>
		/// Fields are written in the exact order Load reads them: base data, user name, category,
		/// run type, dates, times, interval, 7 day flags, day number, day of month, day of week, 12
		/// month flags, routine, last run as a large integer, lock slot. Adding or moving a field
		/// needs the same change in Load, or every later field is misread.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream)
		{
			int n;
			base.Save(Stream);
			Stream.WriteString(FRunUserName, 0, false);
			Stream.WriteString(FRunCategory, 0, false);
			Stream.WriteInteger(FRunType);
			Stream.WriteInteger(FStartDate);
			Stream.WriteInteger(FEndDate);
			Stream.WriteInteger(FStartTime);
			Stream.WriteInteger(FEndTime);
			Stream.WriteInteger(FInterval);
			n = 1;
			do
			{
				Stream.WriteBoolean(FDays[n - 1]);
				n++;
			}
			while (n != 8);
			Stream.WriteInteger(FDayNumber);
			Stream.WriteInteger(FDayOfMonth);
			Stream.WriteInteger(FDayOfWeek);
			n = 1;
			do
			{
				Stream.WriteBoolean(FMonths[n - 1]);
				n++;
			}
			while (n != 13);
			FDefinition.Save(Stream);
			Stream.WriteLargeInt(FLastRun);
			Stream.WriteInteger(FLockSlot);
		}

		/// <summary>
		/// Fields are assigned directly rather than through the Set methods, so loading does not
		/// mark the job Modified.
		/// </summary>
		public override void Load(TEDBMemoryStream Stream)
		{
			int n;
			base.Load(Stream);
			Stream.ReadString(ref FRunUserName, false);
			Stream.ReadString(ref FRunCategory, false);
			FRunType = Stream.ReadInteger();
			FStartDate = Stream.ReadInteger();
			FEndDate = Stream.ReadInteger();
			FStartTime = Stream.ReadInteger();
			FEndTime = Stream.ReadInteger();
			FInterval = Stream.ReadInteger();
			n = 1;
			do
			{
				FDays[n - 1] = Stream.ReadBoolean();
				n++;
			}
			while (n != 8);
			FDayNumber = Stream.ReadInteger();
			FDayOfMonth = Stream.ReadInteger();
			FDayOfWeek = Stream.ReadInteger();
			n = 1;
			do
			{
				FMonths[n - 1] = Stream.ReadBoolean();
				n++;
			}
			while (n != 13);
			FDefinition.Load(Stream);
			FLastRun = Stream.ReadLargeInt();
			FLockSlot = Stream.ReadInteger();
		}

		/// <summary>
		/// Only the monthly day-number form is checked: run type 3 with DayOfMonth 0 needs
		/// DayNumber from 1 to 31, so 0 or 32 fails, while a non-zero DayOfMonth skips the check.
		/// </summary>
		public override void Validate()
		{
			base.Validate();
			if (FRunType == 3 && FDayOfMonth == 0)
			{
				if (FDayNumber < 1 || FDayNumber > 31)
				{
					InvalidDayNumberError();
				}
			}
		}

		public override void Compile()
		{
			// Recompiles against the configuration database's catalog, then unlocks. Unlock also
			// restores the routine's original catalog; a failed compile has no tokens to unlock,
			// so only the catalog is restored.
			TEDBJobRoutine TempRoutine = FDefinition;
			TempRoutine.Catalog = Config.ConfigDatabase.Catalog;
			try
			{
				TempRoutine.Recompile();
			}
			catch
			{
				TempRoutine.ResetCatalog();
				// A bare throw rethrows the original exception with its stack trace after the
				// catalog has been restored.
				throw;
			}
			TempRoutine.Unlock();
		}

		public override void Decompile()
		{
			FDefinition.Decompile();
		}

		/// <summary>
		/// Read and write locks share one range per slot, at 16789506 + ((FLockSlot - 1) &lt;&lt;
		/// 12), since the shift binds after the subtraction. Slot 1 gives 16789506 and slot 2 gives
		/// 16793602, so neighbouring slots sit 4096 apart. Other lock types get 0.
		/// </summary>
		public override int GetLockOffset(TEDBLockType LockType)
		{
			int Result = 0;
			switch (LockType)
			{
				case TEDBLockType.ltRead:
				case TEDBLockType.ltWrite:
				{
					Result = 16789506 + (FLockSlot - 1 << 12);
					break;
				}
			}
			return Result;
		}

		/// <summary>
		/// 4096 equals 1 &lt;&lt; 12, the step between slots in GetLockOffset, so slot ranges meet
		/// without overlapping.
		/// </summary>
		public override int GetLockRange(TEDBLockType LockType)
		{
			int Result = 0;
			switch (LockType)
			{
				case TEDBLockType.ltRead:
				case TEDBLockType.ltWrite:
				{
					Result = 4096;
					break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Chooses by RunType: 0 fires once, only while LastRun is still 0; 1 needs at least a day
		/// since LastRun; 2 needs a week and today's weekday flag; 3 is monthly; 4 and 5 use
		/// Interval days or weeks. Every case also needs today's date within StartDate..EndDate and
		/// the time within StartTime..EndTime, both inclusive. Any other RunType returns false.
		/// </summary>
		public bool RequiresScheduling()
		{
			long CurrentValue;
			bool Result = false;
			CurrentValue = edbdatetime.Units.edbdatetime.CurrentTimeStamp(false);
			switch (RunType)
			{
				case 0:
				{
					if (FLastRun == 0L 
							&& edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue) >= FStartDate 
							&& edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue) <= FEndDate 
							&& edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) >= FStartTime 
							&& edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) <= FEndTime)
					{
						Result = true;
					}
					break;
				}
				case 1:
				{
					if (edbdatetime.Units.edbdatetime.GetDaysBetween(FLastRun, CurrentValue) >= 1L 
							&& edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue) >= FStartDate 
							&& edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue) <= FEndDate 
							&& edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) >= FStartTime 
							&& edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) <= FEndTime)
					{
						Result = true;
					}
					break;
				}
				case 2:
				{
					// The weekday flag is indexed by ISODayOfWeek's result minus one, so that
					// result must lie between 1 and 7.
					if (edbdatetime.Units.edbdatetime.GetWeeksBetween(FLastRun, CurrentValue) >= 1L 
							&& FDays[edbdatetime.Units.edbdatetime.ISODayOfWeek(edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue)) - 1] 
							&& edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue) >= FStartDate 
							&& edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue) <= FEndDate 
							&& edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) >= FStartTime 
							&& edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) <= FEndTime)
					{
						Result = true;
					}
					break;
				}
				case 3:
				{
					// This case does not look at FLastRun; only the date window, month flag, day
					// rule and time window decide.
					if (edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue) >= FStartDate && edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue) <= FEndDate)
					{
						TEDBParsedDate TempDate = edbdatetime.Units.edbdatetime.ParseDate(edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue));
						if (FMonths[TempDate.Month - 1])
						{
							// A non-zero DayOfMonth selects the weekday form checked by
							// IsDayofMonth. Zero uses DayNumber, which also matches the last day
							// of a shorter month: DayNumber 31 on 30 April matches because 31 > 30
							// and 30 is the last day.
							if (FDayOfMonth != 0)
							{
								if (edbdatetime.Units.edbdatetime.IsDayofMonth(edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue), FDayOfMonth, FDayOfWeek) 
										&& edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) >= FStartTime 
										&& edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) <= FEndTime)
								{
									Result = true;
								}
							}
							else if (TempDate.Day == FDayNumber || (FDayNumber > TempDate.Day && TempDate.Day == edbdatetime.Units.edbdatetime.LastDayOfMonth(edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue))))
							{
								if (edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) >= FStartTime && edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) <= FEndTime)
								{
									Result = true;
								}
							}
						}
					}
					break;
				}
				case 4:
				{
					// Same as run type 1 but with Interval days; Interval 3 fires once at least
					// three days have passed since LastRun.
					if (edbdatetime.Units.edbdatetime.GetDaysBetween(FLastRun, CurrentValue) >= FInterval 
							&& edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue) >= FStartDate 
							&& edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue) <= FEndDate 
							&& edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) >= FStartTime 
							&& edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) <= FEndTime)
					{
						Result = true;
					}
					break;
				}
				case 5:
				{
					// Weekly form of run type 4: Interval 2 needs at least two weeks since LastRun
					// plus today's weekday flag.
					if (edbdatetime.Units.edbdatetime.GetWeeksBetween(FLastRun, CurrentValue) >= FInterval 
							&& FDays[edbdatetime.Units.edbdatetime.ISODayOfWeek(edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue)) - 1] 
							&& edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue) >= FStartDate 
							&& edbdatetime.Units.edbdatetime.DateFromTimeStamp(CurrentValue) <= FEndDate 
							&& edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) >= FStartTime 
							&& edbdatetime.Units.edbdatetime.TimeFromTimeStamp(CurrentValue) <= FEndTime)
					{
						Result = true;
					}
					break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Reports a reference only for a user whose name matches FRunUserName under SameString;
		/// ReferencingObject is never assigned.
		/// </summary>
		public override bool ReferencesObject(TEDBConfigObject ObjectToCheck, ref TEDBConfigObject ReferencingObject)
		{
			bool Result;
			if (ObjectToCheck is TEDBUser && edbstring.Units.edbstring.SameString(FRunUserName, ObjectToCheck.Name))
			{
				Result = true;
			}
			else
			{
				Result = false;
			}
			return Result;
		}

		static TEDBJob()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}

		public TEDBJob()
		{
		}

		/// <summary>
		/// Records TEDBJob's type handle; its sp overrides build new jobs with or without an owning
		/// configuration.
		/// </summary>
		[CLSCompliant(false), ComVisible(false)]
		public class TEDBJobClass : TEDBConfigObject.dw
		{
			public static TEDBJob.TEDBJobClass Instance = new edbconfig.TEDBJob.TEDBJobClass();

			public TEDBJobClass()
			{
				FInstanceTypeHandle = typeof(TEDBJob).TypeHandle;
				FClassParent = TEDBConfigObject.dw.wi;
			}

			static TEDBJobClass()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBJob).TypeHandle);
			}

			public override object sp(TEDBConfig OwnerConfig)
			{
				Object Result = new TEDBJob(OwnerConfig);
				return Result;
			}

			public virtual object sp()
			{
				Object Result = new TEDBJob();
				return Result;
			}
		}
	}
}
