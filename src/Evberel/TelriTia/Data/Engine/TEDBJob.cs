/*
 * Holds one job's settings: the user it runs as, a date and time window, a recurrence kind, day
 * and month masks, and an owned routine definition. Setters mostly store a value only when it
 * differs and then set Modified, which through SetModified restamps FRoutineVersion with the
 * current ConfigVersion. Save and Load stream the fields in one fixed order that both must keep.
 * RequiresScheduling tests the current timestamp against FLastRun to decide if the job is due now,
 * NextRun walks forward from now or the last run to the next qualifying moment, and GetCreateSQL
 * renders the settings as a CREATE JOB statement.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
  /// <summary>
  /// Overrides GetLockOffset and GetLockRange from the lockable base so that each job locks its own
  /// region, chosen by FLockSlot.
  /// </summary>
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBJob : TEDBLockableConfigObject
  {
    /// <summary>
    /// Neither Save nor Load touches this flag, Assign does not copy it, and its setter does not
    /// set Modified.
    /// </summary>
    internal bool FEnabled;
    /// <summary>
    /// Starts at 1 in the constructor and is emitted by GetCreateSQL as the VERSION clause with two
    /// decimals.
    /// </summary>
    internal Currency FUserVersion;
    /// <summary>
    /// Cache resolved from FRunUserName by GetRunUser; only the name is streamed, so this is
    /// rebuilt after ResetReferences.
    /// </summary>
    internal TEDBUser FRunUser;
    internal string FRunUserName;
    internal string FRunCategory;
    /// <summary>
    /// Selects the schedule branch. Going by GetCreateSQL: 0 once, 1 daily, 2 weekly, 3 monthly, 4
    /// every N days, 5 every N weeks, 6 hourly, 7 every N hours, 8 every N minutes, 9 at server
    /// start.
    /// </summary>
    internal int FRunType;
    /// <summary>
    /// Dates are compared with edbdatetime.DateFromTimeStamp results, and both bounds are inclusive
    /// in the scheduling checks.
    /// </summary>
    internal int FStartDate;
    internal int FEndDate;
    /// <summary>
    /// Times of day are in milliseconds, because NextRun adds them directly to a day's starting
    /// timestamp, and the day step there is 86,400,000 ms.
    /// </summary>
    internal int FStartTime;
    internal int FEndTime;
    /// <summary>
    /// Unit depends on FRunType: days for 4, weeks for 5 (multiplied by 7), hours for 7 and minutes
    /// for 8.
    /// </summary>
    internal int FInterval;
    /// <summary>
    /// Slot i holds the day whose edbdatetime.ISODayOfWeek value is i + 1; the public accessors
    /// take the 1-based number.
    /// </summary>
    internal bool[] FDays = new bool[7];
    /// <summary>
    /// Fixed day of the month, used by the monthly type only while FDayOfMonth is 0; Validate
    /// limits it to 1..31 in that case.
    /// </summary>
    internal int FDayNumber;
    /// <summary>
    /// When nonzero, the monthly type matches dates through IsDayofMonth with FDayOfWeek instead of
    /// FDayNumber, and both act as 1-based indexes into name tables.
    /// </summary>
    internal int FDayOfMonth;
    internal int FDayOfWeek;
    /// <summary>
    /// Slot i stands for month i + 1; the public accessors are 1-based.
    /// </summary>
    internal bool[] FMonths = new bool[12];
    /// <summary>
    /// Owned by this job: created in the constructor, freed in Dispose, saved, loaded and compiled
    /// along with it.
    /// </summary>
    internal TEDBJobRoutine FDefinition;
    /// <summary>
    /// Timestamp of the last run; the once type treats 0 as never run.
    /// </summary>
    internal long FLastRun;
    /// <summary>
    /// Set to ConfigVersion whenever the object is marked modified; it is read from a stream only
    /// at config version 2.04 or later.
    /// </summary>
    internal Currency FRoutineVersion;
    /// <summary>
    /// Runtime flags, not streamed and not copied by Assign; ResetReferences clears FPrepareError.
    /// </summary>
    internal bool FInProgress;
    internal bool FPrepareError;
    /// <summary>
    /// 1-based slot number; GetLockOffset places slot n at (n - 1) * 4096 past its base offset.
    /// </summary>
    internal int FLockSlot;
    /// <summary>
    /// Comparing first leaves Modified, and so FRoutineVersion, untouched when the same value is
    /// assigned again; most setters below follow this pattern.
    /// </summary>
    internal void SetUserVersion(Currency Value)
    {
      if(Value != FUserVersion)
      {
        FUserVersion = Value;
        Modified = true;
      }
    }

    /// <summary>
    /// Resolves the user lazily by name and caches the result; if no user has that name, it caches
    /// Config.SystemUser, so a job whose user cannot be found runs as the system user until
    /// ResetReferences clears the cache.
    /// </summary>
    internal TEDBUser GetRunUser()
    {
      TEDBUser result;
      if(FRunUser == null)
      {
        FRunUser = Config.Users.FindByName(FRunUserName, false) as TEDBUser;
        if(FRunUser == null)
        {
          FRunUser = Config.SystemUser;
        }
      }
      result = FRunUser;
      return result;
    }

    /// <summary>
    /// Always replaces the cached user, but sets Modified only when the new user's name differs
    /// from the stored name under edbstring.SameString.
    /// </summary>
    internal void SetRunUser(TEDBUser Value)
    {
      FRunUser = Value;
      if(!edbstring.SameString(FRunUser.Name, FRunUserName))
      {
        FRunUserName = FRunUser.Name;
        Modified = true;
      }
    }

    internal void SetRunCategory([In] string Value)
    {
      if(!edbstring.SameString(Value, FRunCategory))
      {
        FRunCategory = Value;
        Modified = true;
      }
    }

    internal void SetRunType(int Value)
    {
      if(Value != FRunType)
      {
        FRunType = Value;
        Modified = true;
      }
    }

    internal void SetStartDate(int Value)
    {
      if(Value != FStartDate)
      {
        FStartDate = Value;
        Modified = true;
      }
    }

    internal void SetEndDate(int Value)
    {
      if(Value != FEndDate)
      {
        FEndDate = Value;
        Modified = true;
      }
    }

    /// <summary>
    /// Zeroing the milliseconds lets the window begin at the very start of its first second.
    /// </summary>
    internal void SetStartTime(int Value)
    {
      edbdatetime.SetMilliSeconds(ref Value, 0);
      if(Value != FStartTime)
      {
        FStartTime = Value;
        Modified = true;
      }
    }

    internal void SetEndTime(int Value)
    {
      // Forcing 999 ms makes the end bound cover its whole last second: an end of 17:00:00.000 is
      // stored as 17:00:00.999, so a check at 17:00:00.500 still passes TimeFromTimeStamp <=
      // FEndTime.
      edbdatetime.SetMilliSeconds(ref Value, 999);
      if(Value != FEndTime)
      {
        FEndTime = Value;
        Modified = true;
      }
    }

    internal void SetInterval(int Value)
    {
      if(Value != FInterval)
      {
        FInterval = Value;
        Modified = true;
      }
    }

    /// <summary>
    /// Index is 1..7; any other value is out of the 7-slot array and throws.
    /// </summary>
    internal bool GetDays(int Index)
    {
      bool result;
      result = FDays[Index - 1];
      return result;
    }

    internal void SetDays(int Index, bool Value)
    {
      if(Value != FDays[Index - 1])
      {
        FDays[Index - 1] = Value;
        Modified = true;
      }
    }

    /// <summary>
    /// Joins the short names of the set days in slot order, separated by ", ", with Counter
    /// suppressing the separator before the first name. With days 1 and 3 set the result is
    /// SHORT_DAYNAMES[0] + ", " + SHORT_DAYNAMES[2]; with none set it is empty.
    /// </summary>
    internal string GetDayNames()
    {
      Object TempObject;
      string result;
      StringBuilder TempStr;
      int Counter;
      int I;
      TempStr = new StringBuilder();
      try
      {
        Counter = 0;
        I = 1;
        do
        {
          if(FDays[I - 1])
          {
            if(Counter > 0)
            {
              TempStr.Append(", ");              
            }
            TempStr.Append(edbconfig.SHORT_DAYNAMES[I - 1]);
            Counter++;
          }
          I++;
        } while(I != 8);
        result = TempStr.ToString();
      }
      finally
      {
        TempObject = TempStr;
        edbcommon.FreeAndNil(ref TempObject);
        TempStr = TempObject as StringBuilder;
      }
      return result;
    }

    internal void SetDayNumber(int Value)
    {
      if(Value != FDayNumber)
      {
        FDayNumber = Value;
        Modified = true;
      }
    }

    internal void SetDayOfMonth(int Value)
    {
      if(Value != FDayOfMonth)
      {
        FDayOfMonth = Value;
        Modified = true;
      }
    }

    /// <summary>
    /// Requires FDayOfMonth and FDayOfWeek both to be at least 1, since each is used minus one as
    /// an array index; GetCreateSQL calls this only when FDayOfMonth is nonzero.
    /// </summary>
    internal string GetDayOfMonthName()
    {
      string result;
      result = edbconfig.DAYOFMONTH_NAMES[FDayOfMonth - 1] + ' ' + edbconfig.SHORT_DAYNAMES[FDayOfWeek - 1];
      return result;
    }

    internal void SetDayOfWeek(int Value)
    {
      if(Value != FDayOfWeek)
      {
        FDayOfWeek = Value;
        Modified = true;
      }
    }

    /// <summary>
    /// Index is 1..12; other values fall outside the array and throw.
    /// </summary>
    internal bool GetMonths(int Index)
    {
      bool result;
      result = FMonths[Index - 1];
      return result;
    }

    internal void SetMonths(int Index, bool Value)
    {
      if(Value != FMonths[Index - 1])
      {
        FMonths[Index - 1] = Value;
        Modified = true;
      }
    }

    internal string GetMonthNames()
    {
      Object TempObject;
      string result;
      StringBuilder TempStr;
      int Counter;
      int I;
      TempStr = new StringBuilder();
      try
      {
        Counter = 0;
        I = 1;
        do
        {
          if(FMonths[I - 1])
          {
            if(Counter > 0)
            {
              TempStr.Append(", ");              
            }
            TempStr.Append(edbconfig.SHORT_MONTHNAMES[I - 1]);
            Counter++;
          }
          I++;
        } while(I != 13);
        result = TempStr.ToString();
      }
      finally
      {
        TempObject = TempStr;
        edbcommon.FreeAndNil(ref TempObject);
        TempStr = TempObject as StringBuilder;
      }
      return result;
    }

    internal void SetLastRun(long Value)
    {
      if(Value != FLastRun)
      {
        FLastRun = Value;
        Modified = true;
      }
    }

    internal void SetLockSlot(int Value)
    {
      if(Value != FLockSlot)
      {
        FLockSlot = Value;
        Modified = true;
      }
    }

    /// <summary>
    /// Supplies the object type name "job" to the shared config code.
    /// </summary>
    protected internal override string GetTypeName()
    {
      string result;
      result = "job";
      return result;
    }

    /// <summary>
    /// Returning true turns on attribute support for jobs, which GetCreateSQL emits as an
    /// ATTRIBUTES clause.
    /// </summary>
    protected internal override bool GetUseAttributes()
    {
      bool result;
      result = true;
      return result;
    }

    /// <summary>
    /// Every true assignment, including the ones the setters make, restamps FRoutineVersion with
    /// the current ConfigVersion; assigning false leaves it as it was.
    /// </summary>
    protected internal override void SetModified(bool Value)
    {
      base.SetModified(Value);
      if(Value)
      {
        FRoutineVersion = ConfigVersion;
      }
    }

    protected internal virtual void InvalidDayNumberError()
    {
      // The limits 1 and 0x1F (31) match the range tested in Validate.
      ValidateError(edbstring.FormatString("Day number for month must be between %s and %s", new string[] {edbstring.IntToString(1), edbstring.IntToString(0x1F)}), 0, 0);
    }

    /// <summary>
    /// Clearing the cached user makes the next RunUser access look it up again by FRunUserName.
    /// </summary>
    protected internal override void ResetReferences()
    {
      base.ResetReferences();
      FRunUser = null;
      FPrepareError = false;
    }

    /// <summary>
    /// Registers this job as a dependent of the user whose name matches FRunUserName.
    /// </summary>
    protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
    {
      base.AddDependenciesToObject(TargetObject);
      if((TargetObject is TEDBUser) && edbstring.SameString(FRunUserName, TargetObject.Name))
      {
        TargetObject.Dependencies.Add(this);
      }
    }

    /// <summary>
    /// Follows a user rename so that the stored name keeps matching; the cached FRunUser object is
    /// left as it is.
    /// </summary>
    protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, [In] string NewName)
    {
      base.RenameDependenciesToObject(TargetObject, NewName);
      if((TargetObject is TEDBUser) && edbstring.SameString(FRunUserName, TargetObject.Name))
      {
        FRunUserName = NewName;
        Modified = true;
      }
    }

    /// <summary>
    /// Clearing both the name and the cache makes the next GetRunUser call look up the cleared name
    /// and, if that finds nothing, fall back to the system user.
    /// </summary>
    protected internal override void DeleteDependenciesToObject(TEDBConfigObject TargetObject)
    {
      if((TargetObject is TEDBUser) && edbstring.SameString(FRunUserName, TargetObject.Name))
      {
        FRunUserName = "";
        FRunUser = null;
        Modified = true;
      }
    }

    /// <summary>
    /// Adds the two owned strings and the routine definition's size to the base figure.
    /// </summary>
    protected internal override int GetMemorySize()
    {
      int result;
      result = base.GetMemorySize();
      result += edbstring.StringSize(FRunUserName);
      result += edbstring.StringSize(FRunCategory);
      result += FDefinition.MemorySize;
      return result;
    }

    /// <summary>
    /// Other fields start at their defaults, so a new job is RunType 0 (once) with every day and
    /// month flag false and FLastRun 0.
    /// </summary>
    public TEDBJob(TEDBConfig OwnerConfig)
      : base(OwnerConfig)
    {
      FEnabled = true;
      FUserVersion = (Currency)1;
      FDefinition = new TEDBJobRoutine(this);
      FRoutineVersion = ConfigVersion;
    }

    /// <summary>
    /// The Disposed_ guard turns repeat calls into no-ops; the owned definition is freed before the
    /// base object.
    /// </summary>
    public override void Dispose()
    {
      Object TempObject;
      if(!Disposed_)
      {
        TempObject = FDefinition;
        edbcommon.FreeAndNil(ref TempObject);
        FDefinition = TempObject as TEDBJobRoutine;
        base.Dispose();
        Disposed_ = true;
      }
    }

    /// <summary>
    /// Plain field access: this setter does not set Modified.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool Enabled
    {
      get { bool result = default(bool);
        result = FEnabled;
        return result;
      }
      set { FEnabled = value; }
    }

    [System.ComponentModel.Browsable(false)]
    public Currency UserVersion
    {
      get { Currency result = default(Currency);
        result = FUserVersion;
        return result;
      }
      set { SetUserVersion(value); }
    }

    [System.ComponentModel.Browsable(false)]
    public TEDBUser RunUser
    {
      get { TEDBUser result = default(TEDBUser);
        result = GetRunUser();
        return result;
      }
      set { SetRunUser(value); }
    }

    [System.ComponentModel.Browsable(false)]
    public string RunCategory
    {
      get { string result = default(string);
        result = FRunCategory;
        return result;
      }
      [param: In]
      set { SetRunCategory(value); }
    }

    [System.ComponentModel.Browsable(false)]
    public int RunType
    {
      get { int result = default(int);
        result = FRunType;
        return result;
      }
      set { SetRunType(value); }
    }

    [System.ComponentModel.Browsable(false)]
    public int StartDate
    {
      get { int result = default(int);
        result = FStartDate;
        return result;
      }
      set { SetStartDate(value); }
    }

    [System.ComponentModel.Browsable(false)]
    public int EndDate
    {
      get { int result = default(int);
        result = FEndDate;
        return result;
      }
      set { SetEndDate(value); }
    }

    [System.ComponentModel.Browsable(false)]
    public int StartTime
    {
      get { int result = default(int);
        result = FStartTime;
        return result;
      }
      set { SetStartTime(value); }
    }

    [System.ComponentModel.Browsable(false)]
    public int EndTime
    {
      get { int result = default(int);
        result = FEndTime;
        return result;
      }
      set { SetEndTime(value); }
    }

    [System.ComponentModel.Browsable(false)]
    public int Interval
    {
      get { int result = default(int);
        result = FInterval;
        return result;
      }
      set { SetInterval(value); }
    }

    /// <summary>
    /// Exposed as the indexer named Days, taking a 1-based day number.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Days")]
    [System.ComponentModel.Browsable(false)]
    public bool this[int Index]
    {
      get { bool result = default(bool);
        result = GetDays(Index);
        return result;
      }
      set { SetDays(Index, value); }
    }

    [System.ComponentModel.Browsable(false)]
    public string DayNames
    {
      get { string result = default(string);
        result = GetDayNames();
        return result;
      }
    }

    [System.ComponentModel.Browsable(false)]
    public int DayNumber
    {
      get { int result = default(int);
        result = FDayNumber;
        return result;
      }
      set { SetDayNumber(value); }
    }

    [System.ComponentModel.Browsable(false)]
    public int DayOfMonth
    {
      get { int result = default(int);
        result = FDayOfMonth;
        return result;
      }
      set { SetDayOfMonth(value); }
    }

    [System.ComponentModel.Browsable(false)]
    public string DayOfMonthName
    {
      get { string result = default(string);
        result = GetDayOfMonthName();
        return result;
      }
    }

    [System.ComponentModel.Browsable(false)]
    public int DayOfWeek
    {
      get { int result = default(int);
        result = FDayOfWeek;
        return result;
      }
      set { SetDayOfWeek(value); }
    }

    /// <summary>
    /// SpecialName accessor pair for an indexed Months property, taking 1-based month numbers.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool get_Months(int Index)
    {
      bool result = default(bool);
      result = GetMonths(Index);
      return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void set_Months(int Index, bool Value)
    {
      SetMonths(Index, Value);
    }

    [System.ComponentModel.Browsable(false)]
    public string MonthNames
    {
      get { string result = default(string);
        result = GetMonthNames();
        return result;
      }
    }

    [System.ComponentModel.Browsable(false)]
    public TEDBJobRoutine Definition
    {
      get { TEDBJobRoutine result = default(TEDBJobRoutine);
        result = FDefinition;
        return result;
      }
    }

    [System.ComponentModel.Browsable(false)]
    public long LastRun
    {
      get { long result = default(long);
        result = FLastRun;
        return result;
      }
      set { SetLastRun(value); }
    }

    [System.ComponentModel.Browsable(false)]
    public Currency RoutineVersion
    {
      get { Currency result = default(Currency);
        result = FRoutineVersion;
        return result;
      }
    }

    /// <summary>
    /// Plain field access, not streamed, and its setter does not set Modified.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool InProgress
    {
      get { bool result = default(bool);
        result = FInProgress;
        return result;
      }
      set { FInProgress = value; }
    }

    [System.ComponentModel.Browsable(false)]
    public bool PrepareError
    {
      get { bool result = default(bool);
        result = FPrepareError;
        return result;
      }
      set { FPrepareError = value; }
    }

    /// <summary>
    /// Changing the slot moves the region returned by GetLockOffset.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public int LockSlot
    {
      get { int result = default(int);
        result = FLockSlot;
        return result;
      }
      set { SetLockSlot(value); }
    }

    /// <summary>
    /// Copies the streamed settings straight into the fields, so Modified is not set. FEnabled,
    /// FInProgress, FPrepareError, FLockSlot and the cached FRunUser are not copied.
    /// </summary>
    public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true)] bool CopyReferences)
    {
      base.Assign(FromObject, CopyReferences);
      if(FromObject is TEDBJob)
      {
        FUserVersion = (FromObject as TEDBJob).FUserVersion;
        FRunUserName = (FromObject as TEDBJob).FRunUserName;
        FRunCategory = (FromObject as TEDBJob).FRunCategory;
        FRunType = (FromObject as TEDBJob).FRunType;
        FStartDate = (FromObject as TEDBJob).FStartDate;
        FEndDate = (FromObject as TEDBJob).FEndDate;
        FStartTime = (FromObject as TEDBJob).FStartTime;
        FEndTime = (FromObject as TEDBJob).FEndTime;
        FInterval = (FromObject as TEDBJob).FInterval;
        // Array.Copy fills this job's own arrays, so the two jobs never share a mask array.
        Array.Copy((FromObject as TEDBJob).FDays, FDays, 7);
        FDayNumber = (FromObject as TEDBJob).FDayNumber;
        FDayOfMonth = (FromObject as TEDBJob).FDayOfMonth;
        FDayOfWeek = (FromObject as TEDBJob).FDayOfWeek;
        Array.Copy((FromObject as TEDBJob).FMonths, FMonths, 12);
        // The routine definition is assigned into the existing owned instance rather than shared.
        FDefinition.Assign((FromObject as TEDBJob).FDefinition, CopyReferences);
        FLastRun = (FromObject as TEDBJob).FLastRun;
        FRoutineVersion = (FromObject as TEDBJob).FRoutineVersion;
      }
    }

    /// <summary>
    /// Load reads exactly this field order, so any change here must be mirrored there. CRCOnly is
    /// passed only to the base call.
    /// </summary>
    public override void Save(TEDBMemoryStream Stream, [DefaultParameterValue(false)] bool CRCOnly)
    {
      int I;
      base.Save(Stream, CRCOnly);
      Stream.WriteCurrency(FUserVersion);
      Stream.WriteString(FRunUserName, 0, false, 0);
      Stream.WriteString(FRunCategory, 0, false, 0);
      Stream.WriteInteger(FRunType);
      Stream.WriteInteger(FStartDate);
      Stream.WriteInteger(FEndDate);
      Stream.WriteInteger(FStartTime);
      Stream.WriteInteger(FEndTime);
      Stream.WriteInteger(FInterval);
      I = 1;
      do {
        Stream.WriteBoolean(FDays[I - 1]);
        I++;
      } while(I != 8);
      Stream.WriteInteger(FDayNumber);
      Stream.WriteInteger(FDayOfMonth);
      Stream.WriteInteger(FDayOfWeek);
      I = 1;
      do {
        Stream.WriteBoolean(FMonths[I - 1]);
        I++;
      } while(I != 0xD);
      FDefinition.Save(Stream);
      Stream.WriteLargeInt(FLastRun);
      Stream.WriteCurrency(FRoutineVersion);
      Stream.WriteInteger(FLockSlot);
    }

    /// <summary>
    /// For config versions below 2.04, FUserVersion and FRoutineVersion are not read and keep their
    /// current values; Save always writes both.
    /// </summary>
    public override void Load(TEDBMemoryStream Stream)
    {
      int I;
      bool HasDays;
      base.Load(Stream);
      if(ConfigVersion >= (Currency)2.04)
      {
        FUserVersion = Stream.ReadCurrency();
      }
      Stream.ReadString(ref FRunUserName, false, 0);
      Stream.ReadString(ref FRunCategory, false, 0);
      FRunType = Stream.ReadInteger();
      FStartDate = Stream.ReadInteger();
      FEndDate = Stream.ReadInteger();
      FStartTime = Stream.ReadInteger();
      FEndTime = Stream.ReadInteger();
      FInterval = Stream.ReadInteger();
      // HasDays records whether the stream had at least one day set.
      HasDays = false;
      I = 1;
      do {
        FDays[I - 1] = Stream.ReadBoolean();
        if(FDays[I - 1])
        {
          HasDays = true;
        }
        I++;
      } while(I != 8);
      // A stored day mask with no days set is replaced by all seven days for types 1, 6, 7 and 8,
      // which all test FDays when scheduling. Types 2 and 5 keep an empty mask.
      if(!HasDays)
      {
        if(FRunType == 1 || FRunType == 6 || FRunType == 7 || FRunType == 8)
        {
          I = 1;
          do {
            FDays[I - 1] = true;
            I++;
          } while(I != 8);
        }
      }
      FDayNumber = Stream.ReadInteger();
      FDayOfMonth = Stream.ReadInteger();
      FDayOfWeek = Stream.ReadInteger();
      I = 1;
      do {
        FMonths[I - 1] = Stream.ReadBoolean();
        I++;
      } while(I != 0xD);
      FDefinition.Load(Stream);
      FLastRun = Stream.ReadLargeInt();
      if(ConfigVersion >= (Currency)2.04)
      {
        FRoutineVersion = Stream.ReadCurrency();
      }
      FLockSlot = Stream.ReadInteger();
    }

    /// <summary>
    /// Beyond the base checks, only the monthly type with a fixed day number is range-checked.
    /// </summary>
    public override void Validate()
    {
      base.Validate();
      if(FRunType == 3 && FDayOfMonth == 0)
      {
        if(FDayNumber < 1 || FDayNumber > 0x1F)
        {
          InvalidDayNumberError();
        }
      }
    }

    /// <summary>
    /// The catalog must be assigned before Compile runs on the definition.
    /// </summary>
    public override void Compile()
    {
      TEDBJobRoutine TempExpr;
      TempExpr = FDefinition;
      TempExpr.Catalog = Config.ConfigDatabase.Catalog;
      TempExpr.Compile();
    }

    public override void Decompile()
    {
      FDefinition.Decompile();
    }

    /// <summary>
    /// Both shared and exclusive locks use the slot's region: slot 1 gives 16789506, slot 2 gives
    /// 16789506 + 4096. Any other lock type gets 0.
    /// </summary>
    public override int GetLockOffset(TEDBLockType LockType)
    {
      int result = default(int);
      result = 0;
      switch(LockType)
      {
        case TEDBLockType.ltShared:
        case TEDBLockType.ltExclusive:
          result = 16789506 + ((FLockSlot - 1) * 4096);
          break;
      }
      return result;
    }

    /// <summary>
    /// The range equals the stride used in GetLockOffset, so the regions of neighbouring slots
    /// touch but do not overlap.
    /// </summary>
    public override int GetLockRange(TEDBLockType LockType)
    {
      int result = default(int);
      result = 0;
      switch(LockType)
      {
        case TEDBLockType.ltShared:
        case TEDBLockType.ltExclusive:
          result = 4096;
          break;
      }
      return result;
    }

    /// <summary>
    /// Reads the clock once into TempTimeStamp and tests it against the settings and FLastRun. At
    /// startup only type 9 can be due, and only within the date range; otherwise type 9 is never
    /// due. All date and time bounds are inclusive.
    /// </summary>
    public bool RequiresScheduling([DefaultParameterValue(false)] bool IsStartup)
    {
      bool result;
      long TempTimeStamp;
      int Days;
      int Minutes;
      TEDBParsedDate PDate;
      TEDBParsedTime PTime;
      TEDBParsedTime ParsedLastTime;
      TEDBParsedTime ParsedLastRun;
      TEDBParsedTime ParsedTimeStamp;
      TEDBParsedTime ParsedTimeStamp_;
      TEDBParsedTime ParsedLastTime_;
      TEDBParsedTime ParsedTimeStamp1;
      TEDBParsedTime ParsedTimeStamp2;
      TEDBParsedTime ParsedLastTime_1;
      TEDBParsedTime ParsedLastRun_1;
      TEDBParsedTime ParsedTimeStamp3;
      TEDBParsedTime ParsedLastTime_2;
      TEDBParsedTime ParsedLastRun_2;
      TEDBParsedTime ParsedTimeStamp4;
      TEDBParsedTime ParsedTimeStamp5;
      TEDBParsedTime ParsedLastRun_4;
      TEDBParsedTime ParsedTimeStamp6;
      TEDBParsedTime ParsedLastRun_5;
      result = false;
      TempTimeStamp = edbdatetime.CurrentTimeStamp(false);
      if(IsStartup)
      {
        if(RunType == 9 && edbdatetime.DateFromTimeStamp(TempTimeStamp) >= FStartDate && edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate)
        {
          result = true;
        }
      }
      else
      {
        switch(RunType)
        {
          // A once job qualifies only while FLastRun is 0, so after one run it is never due again.
          case 0:
            if(FLastRun == 0 && edbdatetime.DateFromTimeStamp(TempTimeStamp) >= FStartDate && edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate && edbdatetime.TimeFromTimeStamp(TempTimeStamp) >= FStartTime && edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime)
            {
              result = true;
            }
            break;
          // Due on a flagged weekday inside the window, and only if it has not already run on this
          // date.
          case 1:
            if(FDays[edbdatetime.ISODayOfWeek(edbdatetime.DateFromTimeStamp(TempTimeStamp)) - 1] && edbdatetime.DateFromTimeStamp(TempTimeStamp) >= FStartDate && edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate && edbdatetime.TimeFromTimeStamp(TempTimeStamp) >= FStartTime && edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime && edbdatetime.DateFromTimeStamp(TempTimeStamp) > edbdatetime.DateFromTimeStamp(FLastRun))
            {
              result = true;
            }
            break;
          // The weekly test is the same as the daily one; the day mask alone decides which days
          // qualify.
          case 2:
            if(FDays[edbdatetime.ISODayOfWeek(edbdatetime.DateFromTimeStamp(TempTimeStamp)) - 1] && edbdatetime.DateFromTimeStamp(TempTimeStamp) >= FStartDate && edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate && edbdatetime.TimeFromTimeStamp(TempTimeStamp) >= FStartTime && edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime && edbdatetime.DateFromTimeStamp(TempTimeStamp) > edbdatetime.DateFromTimeStamp(FLastRun))
            {
              result = true;
            }
            break;
          // The current month must be flagged. A nonzero FDayOfMonth matches through IsDayofMonth;
          // otherwise the day must equal FDayNumber, or be the month's last day when FDayNumber is
          // larger. With FDayNumber 30 in a 28-day February, 30 > 28 and the 28th is the last day,
          // so the job runs on the 28th.
          case 3:
            if(edbdatetime.DateFromTimeStamp(TempTimeStamp) >= FStartDate && edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate)
            {
              PDate = edbdatetime.ParseDate(edbdatetime.DateFromTimeStamp(TempTimeStamp));
              if(FMonths[PDate.Month - 1])
              {
                if(FDayOfMonth != 0)
                {
                  if(edbdatetime.IsDayofMonth(edbdatetime.DateFromTimeStamp(TempTimeStamp), FDayOfMonth, FDayOfWeek) && edbdatetime.TimeFromTimeStamp(TempTimeStamp) >= FStartTime && edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime && edbdatetime.DateFromTimeStamp(TempTimeStamp) > edbdatetime.DateFromTimeStamp(FLastRun))
                  {
                    result = true;
                  }
                }
                else
                {
                  if(PDate.Day == FDayNumber || (FDayNumber > PDate.Day && PDate.Day == edbdatetime.LastDayOfMonth(edbdatetime.DateFromTimeStamp(TempTimeStamp))))
                  {
                    if(edbdatetime.TimeFromTimeStamp(TempTimeStamp) >= FStartTime && edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime && edbdatetime.DateFromTimeStamp(TempTimeStamp) > edbdatetime.DateFromTimeStamp(FLastRun))
                    {
                      result = true;
                    }
                  }
                }
              }
            }
            break;
          // Due once the date reaches the last run's date plus FInterval days: after a run on day
          // 10 with interval 3, it is due from day 13.
          case 4:
            if(edbdatetime.DateFromTimeStamp(TempTimeStamp) >= FStartDate && edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate && edbdatetime.TimeFromTimeStamp(TempTimeStamp) >= FStartTime && edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime && edbdatetime.DateFromTimeStamp(TempTimeStamp) >= (edbdatetime.DateFromTimeStamp(FLastRun) + FInterval))
            {
              result = true;
            }
            break;
          // Same as the day interval, with FInterval * 7 days, and the weekday must also be
          // flagged in FDays.
          case 5:
            if(FDays[edbdatetime.ISODayOfWeek(edbdatetime.DateFromTimeStamp(TempTimeStamp)) - 1] && edbdatetime.DateFromTimeStamp(TempTimeStamp) >= FStartDate && edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate && edbdatetime.TimeFromTimeStamp(TempTimeStamp) >= FStartTime && edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime && edbdatetime.DateFromTimeStamp(TempTimeStamp) >= (edbdatetime.DateFromTimeStamp(FLastRun) + (FInterval * 7)))
            {
              result = true;
            }
            break;
          // On the same date it needs the hour to have passed the last run's hour by at least 1
          // and the minute to reach FStartTime's minute. With start 08:15 and a last run at 09:20,
          // a check at 10:15 passes (10 >= 10, 15 >= 15).
          case 6:
            if(FDays[edbdatetime.ISODayOfWeek(edbdatetime.DateFromTimeStamp(TempTimeStamp)) - 1] && edbdatetime.DateFromTimeStamp(TempTimeStamp) >= FStartDate && edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate && edbdatetime.TimeFromTimeStamp(TempTimeStamp) >= FStartTime && edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime)
            {
              if(edbdatetime.DateFromTimeStamp(TempTimeStamp) == edbdatetime.DateFromTimeStamp(FLastRun))
              {
                PTime = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                ParsedLastTime = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(FLastRun));
                ParsedTimeStamp = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                ParsedLastRun = edbdatetime.ParseTime(FStartTime);
                if(PTime.Hour >= (ParsedLastTime.Hour + 1) && ParsedTimeStamp.Minute >= ParsedLastRun.Minute)
                {
                  result = true;
                }
              }
              // On a later date the first check in the window whose minute reaches the start
              // minute qualifies, whatever the hour.
              if(edbdatetime.DateFromTimeStamp(TempTimeStamp) > edbdatetime.DateFromTimeStamp(FLastRun))
              {
                ParsedTimeStamp_ = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                ParsedLastTime_ = edbdatetime.ParseTime(FStartTime);
                if(ParsedTimeStamp_.Minute >= ParsedLastTime_.Minute)
                {
                  result = true;
                }
              }
            }
            break;
          // Same shape as hourly, with FInterval hours instead of 1 on the same date.
          case 7:
            if(FDays[edbdatetime.ISODayOfWeek(edbdatetime.DateFromTimeStamp(TempTimeStamp)) - 1] && edbdatetime.DateFromTimeStamp(TempTimeStamp) >= FStartDate && edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate && edbdatetime.TimeFromTimeStamp(TempTimeStamp) >= FStartTime && edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime)
            {
              if(edbdatetime.DateFromTimeStamp(TempTimeStamp) == edbdatetime.DateFromTimeStamp(FLastRun))
              {
                ParsedTimeStamp1 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                ParsedLastTime_1 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(FLastRun));
                ParsedTimeStamp2 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                ParsedLastRun_1 = edbdatetime.ParseTime(FStartTime);
                if(ParsedTimeStamp1.Hour >= (ParsedLastTime_1.Hour + FInterval) && ParsedTimeStamp2.Minute >= ParsedLastRun_1.Minute)
                {
                  result = true;
                }
              }
              else
              {
                if(edbdatetime.DateFromTimeStamp(TempTimeStamp) > edbdatetime.DateFromTimeStamp(FLastRun))
                {
                  // Despite its name, Minutes holds hours here (Days * 24).
                  Days = edbdatetime.DateFromTimeStamp(TempTimeStamp) - edbdatetime.DateFromTimeStamp(FLastRun);
                  Minutes = Days * 24;
                  ParsedTimeStamp3 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                  ParsedLastTime_2 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(FLastRun));
                  // Carries the interval across midnight: with interval 3 and a last run at 23:00
                  // the day before, Days is 1 and 3 - (24 - 23) = 2, so the hour must be at least
                  // 2, three hours after the last run.
                  if(ParsedTimeStamp3.Hour >= (FInterval - (Minutes - ParsedLastTime_2.Hour)))
                  {
                    ParsedTimeStamp4 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                    ParsedLastRun_2 = edbdatetime.ParseTime(FStartTime);
                    if(ParsedTimeStamp4.Minute >= ParsedLastRun_2.Minute)
                    {
                      result = true;
                    }
                  }
                }
              }
            }
            break;
          // Minute interval: within the same hour the minute must reach the last run's minute plus
          // FInterval.
          case 8:
            if(FDays[edbdatetime.ISODayOfWeek(edbdatetime.DateFromTimeStamp(TempTimeStamp)) - 1] && edbdatetime.DateFromTimeStamp(TempTimeStamp) >= FStartDate && edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate && edbdatetime.TimeFromTimeStamp(TempTimeStamp) >= FStartTime && edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime)
            {
              if(edbdatetime.DateFromTimeStamp(TempTimeStamp) == edbdatetime.DateFromTimeStamp(FLastRun))
              {
                ParsedTimeStamp5 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                ParsedLastRun_4 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(FLastRun));
                if(ParsedTimeStamp5.Hour == ParsedLastRun_4.Hour)
                {
                  ParsedTimeStamp6 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                  ParsedLastRun_5 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(FLastRun));
                  if(ParsedTimeStamp6.Minute >= (ParsedLastRun_5.Minute + FInterval))
                  {
                    result = true;
                  }
                }
                else
                {
                  // In a later hour, Minutes is the hour gap times 60. With interval 15 and a last
                  // run at 10:50, a check at 11:xx gives 15 - (60 - 50) = 5, so 11:05 qualifies.
                  if(ParsedTimeStamp5.Hour > ParsedLastRun_4.Hour)
                  {
                    Minutes = ParsedTimeStamp5.Hour - ParsedLastRun_4.Hour;
                    Minutes = Minutes * 60;
                    ParsedTimeStamp3 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                    ParsedLastRun_2 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(FLastRun));
                    if(ParsedTimeStamp3.Minute >= (FInterval - (Minutes - ParsedLastRun_2.Minute)))
                    {
                      result = true;
                    }
                  }
                }
              }
              else
              {
                if(edbdatetime.DateFromTimeStamp(TempTimeStamp) > edbdatetime.DateFromTimeStamp(FLastRun))
                {
                  // Minutes here is the whole day gap in minutes, at least 1440, so the right-hand
                  // side is negative for any interval under 1440 minutes minus the last minute,
                  // and any minute qualifies: with interval 15 and a last minute of 50 it is 15 -
                  // (1440 - 50) = -1375.
                  Days = edbdatetime.DateFromTimeStamp(TempTimeStamp) - edbdatetime.DateFromTimeStamp(FLastRun);
                  Minutes = Days * 24;
                  Minutes = Minutes * 60;
                  ParsedTimeStamp3 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                  ParsedLastRun_2 = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(FLastRun));
                  if(ParsedTimeStamp3.Minute >= (FInterval - (Minutes - ParsedLastRun_2.Minute)))
                  {
                    result = true;
                  }
                }
              }
            }
            break;
        }
      }
      return result;
    }

    /// <summary>
    /// Returns 0 when FStartTime is not before FEndTime, when no qualifying moment exists by
    /// FEndDate, or for type 9, which has no case here. Otherwise it starts from the later of now
    /// and FLastRun, clamped forward to the start date and start time, and tries candidates until
    /// one qualifies or the date passes FEndDate.
    /// </summary>
    public long NextRun()
    {
      long result = default(long);
      int NewTime = 0;
      long TempTimeStamp;
      result = 0;
      if(FStartTime < FEndTime)
      {
        TempTimeStamp = edbmath.Max(edbdatetime.CurrentTimeStamp(false), FLastRun);
        if(FStartDate > edbdatetime.DateFromTimeStamp(TempTimeStamp))
        {
          // If the date range has not begun, the first candidate is the start date at the start
          // time.
          TempTimeStamp = edbdatetime.DateToTimeStamp(FStartDate, false) + FStartTime;
        }
        else
        {
          // Otherwise it stays on the current date, but never earlier than FStartTime: at 06:00
          // with a start of 08:00 the candidate becomes 08:00 that day.
          TempTimeStamp = edbdatetime.DateToTimeStamp(edbdatetime.DateFromTimeStamp(TempTimeStamp), false) + edbmath.Max(FStartTime, edbdatetime.TimeFromTimeStamp(TempTimeStamp));
        }
        TEDBParsedDate PDate;
        TEDBParsedTime PTime;
        switch(RunType)
        {
          case 0:
            // Only a job that has never run gets a next run; otherwise the result stays 0.
            if(FLastRun == 0)
            {
              while(edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate)
              {
                if(edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime)
                {
                  result = TempTimeStamp;
                  break;
                }
                // A candidate past FEndTime moves to the next day's start: that day's midnight
                // plus 0x5265C00 (86,400,000 ms, one day) plus FStartTime.
                TempTimeStamp = edbdatetime.DateToTimeStamp(edbdatetime.DateFromTimeStamp(TempTimeStamp), false);
                TempTimeStamp += 0x5265C00L;
                TempTimeStamp += FStartTime;
              }
            }
            break;
          // Daily and weekly share one search: the first flagged weekday whose candidate time is
          // still within the window.
          case 1:
          case 2:
            while(edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate)
            {
              if((edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime) && FDays[edbdatetime.ISODayOfWeek(edbdatetime.DateFromTimeStamp(TempTimeStamp)) - 1])
              {
                result = TempTimeStamp;
                break;
              }
              TempTimeStamp = edbdatetime.DateToTimeStamp(edbdatetime.DateFromTimeStamp(TempTimeStamp), false);
              TempTimeStamp += 0x5265C00L;
              TempTimeStamp += FStartTime;
            }
            break;
          // Uses the same day-of-month rules as RequiresScheduling; a candidate that fails them
          // moves on to the next day's start time.
          case 3:
            while(edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate)
            {
              if(edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime)
              {
                PDate = edbdatetime.ParseDate(edbdatetime.DateFromTimeStamp(TempTimeStamp));
                if(FMonths[PDate.Month - 1])
                {
                  if(FDayOfMonth != 0)
                  {
                    if(edbdatetime.IsDayofMonth(edbdatetime.DateFromTimeStamp(TempTimeStamp), FDayOfMonth, FDayOfWeek))
                    {
                      result = TempTimeStamp;
                      break;
                    }
                  }
                  else
                  {
                    if(PDate.Day == FDayNumber || (FDayNumber > PDate.Day && PDate.Day == edbdatetime.LastDayOfMonth(edbdatetime.DateFromTimeStamp(TempTimeStamp))))
                    {
                      result = TempTimeStamp;
                      break;
                    }
                  }
                }
              }
              TempTimeStamp = edbdatetime.DateToTimeStamp(edbdatetime.DateFromTimeStamp(TempTimeStamp), false);
              TempTimeStamp += 0x5265C00L;
              TempTimeStamp += FStartTime;
            }
            break;
          case 4:
            while(edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate)
            {
              // This test is greater-or-equal against the last run date plus the interval, as in
              // RequiresScheduling, so with an interval of 2 after a run on day 10, the job is due
              // on day 12 and this method reports day 12.
              if(edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime && edbdatetime.DateFromTimeStamp(TempTimeStamp) >= (edbdatetime.DateFromTimeStamp(FLastRun) + FInterval))
              {
                result = TempTimeStamp;
                break;
              }
              TempTimeStamp = edbdatetime.DateToTimeStamp(edbdatetime.DateFromTimeStamp(TempTimeStamp), false);
              TempTimeStamp += 0x5265C00L;
              TempTimeStamp += FStartTime;
            }
            break;
          case 5:
            while(edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate)
            {
              // As with the day interval, the week case needs at least Interval*7 days since the
              // last run's date, as RequiresScheduling does.
              if(edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime && FDays[edbdatetime.ISODayOfWeek(edbdatetime.DateFromTimeStamp(TempTimeStamp)) - 1] && edbdatetime.DateFromTimeStamp(TempTimeStamp) >= (edbdatetime.DateFromTimeStamp(FLastRun) + (FInterval * 7)))
              {
                result = TempTimeStamp;
                break;
              }
              TempTimeStamp = edbdatetime.DateToTimeStamp(edbdatetime.DateFromTimeStamp(TempTimeStamp), false);
              TempTimeStamp += 0x5265C00L;
              TempTimeStamp += FStartTime;
            }
            break;
          // A candidate on or before the last run's date is rejected while its hour is less than
          // the last run's hour plus 1; any other flagged candidate within the window is returned.
          case 6:
            while(edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate)
            {
              if(edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime && FDays[edbdatetime.ISODayOfWeek(edbdatetime.DateFromTimeStamp(TempTimeStamp)) - 1])
              {
                PTime = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                if(!((edbdatetime.DateFromTimeStamp(TempTimeStamp) <= edbdatetime.DateFromTimeStamp(FLastRun)) && (PTime.Hour < (edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(FLastRun)).Hour + 1))))
                {
                  result = TempTimeStamp;
                  break;
                }
                // Steps one hour (0x36EE80, 3,600,000 ms) and snaps the minute to the start time's
                // minute with seconds zeroed. With start 08:15, a last run at 09:15 and a
                // candidate at 09:40: rejected, stepped to 10:40, snapped to 10:15, then accepted
                // on the next pass.
                TempTimeStamp += 0x36EE80L;
                PTime = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                PTime.Minute = edbdatetime.ParseTime(FStartTime).Minute;
                PTime.Second = 0;
                PTime.MSecond = 0;
                edbdatetime.MakeTime(PTime, ref NewTime);
                // If the step runs past FEndTime, the next pass takes the else branch and moves to
                // the next day.
                TempTimeStamp = edbdatetime.DateToTimeStamp(edbdatetime.DateFromTimeStamp(TempTimeStamp), false) + NewTime;
              }
              else
              {
                TempTimeStamp = edbdatetime.DateToTimeStamp(edbdatetime.DateFromTimeStamp(TempTimeStamp), false);
                TempTimeStamp += 0x5265C00L;
                TempTimeStamp += FStartTime;
              }
            }
            break;
          // Same as hourly, with the hour gap and the step both set to FInterval hours.
          case 7:
            while(edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate)
            {
              if(edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime && FDays[edbdatetime.ISODayOfWeek(edbdatetime.DateFromTimeStamp(TempTimeStamp)) - 1])
              {
                PTime = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                if(!((edbdatetime.DateFromTimeStamp(TempTimeStamp) <= edbdatetime.DateFromTimeStamp(FLastRun)) && (PTime.Hour < (edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(FLastRun)).Hour + FInterval))))
                {
                  result = TempTimeStamp;
                  break;
                }
                TempTimeStamp += 3600000 * FInterval;
                PTime = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                PTime.Minute = edbdatetime.ParseTime(FStartTime).Minute;
                PTime.Second = 0;
                PTime.MSecond = 0;
                edbdatetime.MakeTime(PTime, ref NewTime);
                TempTimeStamp = edbdatetime.DateToTimeStamp(edbdatetime.DateFromTimeStamp(TempTimeStamp), false) + NewTime;
              }
              else
              {
                TempTimeStamp = edbdatetime.DateToTimeStamp(edbdatetime.DateFromTimeStamp(TempTimeStamp), false);
                TempTimeStamp += 0x5265C00L;
                TempTimeStamp += FStartTime;
              }
            }
            break;
          case 8:
            while(edbdatetime.DateFromTimeStamp(TempTimeStamp) <= FEndDate)
            {
              if(edbdatetime.TimeFromTimeStamp(TempTimeStamp) <= FEndTime && FDays[edbdatetime.ISODayOfWeek(edbdatetime.DateFromTimeStamp(TempTimeStamp)) - 1])
              {
                PTime = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                // Rejects only a candidate on or before the last run's date, in an hour not after
                // the last run's hour, and with a minute below the last run's minute plus
                // FInterval. Any later hour passes.
                if(!((edbdatetime.DateFromTimeStamp(TempTimeStamp) <= edbdatetime.DateFromTimeStamp(FLastRun)) && (PTime.Hour <= edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(FLastRun)).Hour) && (PTime.Minute < (edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(FLastRun)).Minute + FInterval))))
                {
                  result = TempTimeStamp;
                  break;
                }
                // Steps FInterval minutes and snaps seconds to the start time's seconds. With a
                // last run at 10:50 and interval 15, a candidate at 10:55 is rejected, stepped to
                // 11:10, and accepted because hour 11 is past 10.
                TempTimeStamp += 60000 * FInterval;
                PTime = edbdatetime.ParseTime(edbdatetime.TimeFromTimeStamp(TempTimeStamp));
                PTime.Second = edbdatetime.ParseTime(FStartTime).Second;
                PTime.MSecond = 0;
                edbdatetime.MakeTime(PTime, ref NewTime);
                TempTimeStamp = edbdatetime.DateToTimeStamp(edbdatetime.DateFromTimeStamp(TempTimeStamp), false) + NewTime;
              }
              else
              {
                TempTimeStamp = edbdatetime.DateToTimeStamp(edbdatetime.DateFromTimeStamp(TempTimeStamp), false);
                TempTimeStamp += 0x5265C00L;
                TempTimeStamp += FStartTime;
              }
            }
            break;
        }
      }
      return result;
    }

    /// <summary>
    /// Builds one clause per line, joined by CRLF. RUN AS comes from RunUser, so an unresolved user
    /// name prints as the system user's name. The BETWEEN TIME clause is emitted for every run
    /// type.
    /// </summary>
    public override string GetCreateSQL([DefaultParameterValue(true)] bool IncludeDependentObjects, [DefaultParameterValue(false)] bool DependentObjectsOnly, [DefaultParameterValue(false)] bool Restricted)
    {
      string result = default(string);
      int B;
      result = "CREATE JOB " + edbstring.QuotedString(Name, '"') + "\r\n" + "RUN AS " + edbstring.QuotedString(RunUser.Name, '"') + "\r\n" + "FROM DATE " + edbstring.QuotedString(edbstring.DateToSQLStr(FStartDate), '\'') + " TO " + "DATE " + edbstring.QuotedString(edbstring.DateToSQLStr(FEndDate), '\'');
      switch(FRunType)
      {
        case 0:
          result += "\r\n" + "ONCE";
          break;
        case 1:
          // DayNames lists the flagged days, so an empty mask leaves nothing after ON.
          result += "\r\n" + "DAILY ON " + edbstring.UpperCaseString(DayNames);
          break;
        case 2:
          result += "\r\n" + "WEEKLY ON " + edbstring.UpperCaseString(DayNames);
          break;
        case 3:
          result += "\r\n" + "MONTHLY";
          // A FDayOfMonth of 0 selects the fixed day number form, as in the scheduling code.
          if(FDayOfMonth == 0)
          {
            result += " ON DAY " + edbstring.IntToString(DayNumber);
          }
          else
          {
            result += " ON " + edbstring.UpperCaseString(DayOfMonthName);
          }
          result += " OF " + edbstring.UpperCaseString(MonthNames);
          break;
        case 4:
          result += "\r\n" + "EVERY " + edbstring.IntToString(FInterval) + " DAYS";
          break;
        case 5:
          result += "\r\n" + "EVERY " + edbstring.IntToString(FInterval) + " WEEKS " + "ON " + edbstring.UpperCaseString(DayNames);
          break;
        case 6:
          result += "\r\n" + "HOURLY ON " + edbstring.UpperCaseString(DayNames);
          break;
        case 7:
          result += "\r\n" + "EVERY " + edbstring.IntToString(FInterval) + " HOURS " + "ON " + edbstring.UpperCaseString(DayNames);
          break;
        case 8:
          result += "\r\n" + "EVERY " + edbstring.IntToString(FInterval) + " MINUTES " + "ON " + edbstring.UpperCaseString(DayNames);
          break;
        case 9:
          result += "\r\n" + "AT SERVER START";
          break;
      }
      result += "\r\n" + "BETWEEN TIME " + edbstring.QuotedString(edbstring.TimeToSQLStr(FStartTime, true), '\'') + " AND " + "TIME " + edbstring.QuotedString(edbstring.TimeToSQLStr(FEndTime, true), '\'');
      if(!string.IsNullOrEmpty(FRunCategory))
      {
        result += "\r\n" + "CATEGORY " + edbstring.QuotedString(FRunCategory, '\'');
      }
      string DefinitionExpr = FDefinition.Expression;
      // When BEGIN is found, the text before it is cut off, using B - 1 as the start index and
      // never going below 0; a result of -1 keeps the whole expression.
      B = edbstring.StringPos("BEGIN", DefinitionExpr);
      if(B != -1)
      {
        DefinitionExpr = DefinitionExpr.Substring(Math.Max(B - 1, 0));
      }
      result += "\r\n" + TrimCatalogExpression(DefinitionExpr);
      if(!string.IsNullOrEmpty(Description))
      {
        result += "\r\n" + "DESCRIPTION " + edbstring.QuotedString(TrimCatalogExpression(Description), '\'');
      }
      // UserVersion is printed with two decimals, so the default of 1 appears as 1 with two
      // decimal places.
      result += "\r\n" + "VERSION " + edbstring.DecimalToSQLStr(UserVersion, 2);
      if(!string.IsNullOrEmpty(Attributes))
      {
        result += "\r\n" + "ATTRIBUTES " + edbstring.QuotedString(TrimCatalogExpression(Attributes), '\'');
      }
      return result;
    }

    /// <summary>
    /// Uses only the job name; the dependent-object flags do not change the statement.
    /// </summary>
    public override string GetDropSQL([DefaultParameterValue(true)] bool IncludeDependentObjects, [DefaultParameterValue(false)] bool DependentObjectsOnly)
    {
      string result = default(string);
      result = "DROP JOB " + edbstring.QuotedString(Name, '"');
      return result;
    }
  }
}
