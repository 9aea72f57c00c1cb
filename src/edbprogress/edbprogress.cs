/*
 * Tracks progress for long operations that may nest, and reports it through abstract hooks
 * supplied by subclasses. TEDBProgressInfo holds the percentage, which Start sets to 0 and Finish
 * sets to 100. TEDBProgress counts nested Start/Finish pairs. Only the outermost pair records tick
 * counts and reports, and while that single level is active, CheckInterval throttles reports to
 * once per Interval. Status messages are forwarded only when no operation is running, and log
 * messages are always forwarded.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using Borland.Delphi;
using edbcommon;
namespace edbprogress
{
	namespace Units		// units are really static classes
	{
		public class edbprogress
		{
			static edbprogress()
			{
			}
		}
	} // Units

	[TUnitName("edbprogress")]
	public class TEDBProgressInfo
	{
		/// <summary>
		/// Holds 0 after Start and 100 after Finish. In between, callers set it through
		/// PercentDone.
		/// </summary>
		internal int FPercentDone;
		/// <summary>
		/// Called by TEDBProgress only when the outermost operation begins, so nested Starts do not
		/// reset the value.
		/// </summary>
		protected internal virtual void Start()
		{
			FPercentDone = 0;
		} // Start

		protected internal virtual void Finish()
		{
			FPercentDone = 100;
		} // Finish

		[Browsable(false)]
		public int PercentDone
		{
			get 
			{
				int result = FPercentDone;
				return result;
			}
			// Whatever is stored here is what DoProgress reports next. No range check is made.
			set 
			{
				// Allow directly updating for status
				FPercentDone = value;
			}
		} // PercentDone

		// *** Delphi compatibility ***
		public void Free()
		{
			TObjectHelper.Free(this);
		} // Free

		[return: TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		} // ClassType

		[TMethod(MethodKind.mkClassFunction)]
		public static string ClassName(TEDBProgressInfoClass Self)
		{
			return TObjectHelper.ClassName(Self);
		} // ClassName

		[TMethod(MethodKind.mkClassFunction)]
		public static bool ClassNameIs(TEDBProgressInfoClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		} // ClassNameIs

		[TMethod(MethodKind.mkClassFunction)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(TEDBProgressInfoClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		} // ClassParent

		[TMethod(MethodKind.mkClassFunction)]
		public static Type ClassInfo(TEDBProgressInfoClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		} // ClassInfo

		[TMethod(MethodKind.mkClassFunction)]
		public static bool InheritsFrom(TEDBProgressInfoClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		} // InheritsFrom

		[TMethod(MethodKind.mkClassFunction)]
		public static MemberInfo MethodAddress(TEDBProgressInfoClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		} // MethodAddress

		[TMethod(MethodKind.mkClassFunction)]
		public static string MethodName(TEDBProgressInfoClass Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		} // MethodName

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		} // FieldAddress

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		} // Dispatch

		[CLSCompliant(false), ComVisible(false)]
		public class TEDBProgressInfoClass : TClass
		{
			public static TEDBProgressInfoClass ProgressInfoClass;

			public TEDBProgressInfoClass()
			{
				FInstanceTypeHandle = typeof(TEDBProgressInfo).TypeHandle;
			}
			static TEDBProgressInfoClass()
			{
				ProgressInfoClass = new TEDBProgressInfoClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBProgressInfo).TypeHandle);
			}

			public virtual object CreateInstance()
			{
				object result;
				result = new TEDBProgressInfo();
				return result;
			}
		}

		static TEDBProgressInfo()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbprogress.Units.edbprogress).TypeHandle);
		}
	} // TEDBProgressInfo


	[TUnitName("edbprogress")]
	public abstract class TEDBProgress : IDisposable
	{
		// Private variables
		internal uint FInterval;
		/// <summary>
		/// Nesting depth of Start calls. Reporting in CheckInterval and UpdateProgress happens only
		/// at depth 1, and Status only at depth 0.
		/// </summary>
		internal int FUseCount;
		/// <summary>
		/// Tick values come from the subclass's GetTickCount, and differences are computed only
		/// through CalcElapsedTime, so their unit is whatever the subclass uses.
		/// </summary>
		internal uint FStartTicks;
		/// <summary>
		/// Start of the current throttling window. It is moved forward each time CheckInterval
		/// reports.
		/// </summary>
		internal uint FStartIntervalTicks;
		internal uint FEndIntervalTicks;
		/// <summary>
		/// Zero while an operation is running, since Start clears it. Set by the outermost Finish.
		/// </summary>
		internal uint FEndTicks;
		internal TEDBProgressInfo FProgressInfo;

		// Quasi-protected flags for derivation
		protected internal bool Disposed_;

		// Quasi-protected procedures for derivation
		protected internal abstract uint GetTickCount();
		protected internal abstract uint CalcElapsedTime(uint BeginTicks, uint EndTicks);
		protected internal abstract bool DoProgress();
		protected internal abstract void DoStatus([In] string StatusMsg);
		protected internal abstract void DoLog([In] string LogMsg);

		// Private methods
		internal uint GetTotalTime()
		{
			uint result;
			if ( FUseCount == 0 && FEndTicks > 0 )
			{
				result = CalcElapsedTime(FStartTicks, FEndTicks);
			} // if
			else
			{
				result = 0;
			} // else
			return result;
		} // GetTotalTime

		// Virtual constructors
		protected internal virtual TEDBProgressInfo CreateProgressInfo()
		{
			TEDBProgressInfo result = new TEDBProgressInfo();
			return result;
		} // CreateProgressInfo
		public TEDBProgress()
		{
			// Default throttling interval, in the same units as CalcElapsedTime.
			FInterval = 1000;
			FProgressInfo = CreateProgressInfo();
		} // Create

		public virtual void Dispose()
		{
			if ( !Disposed_ )
			{
				object TempObject1 = FProgressInfo;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject1);
				FProgressInfo = TempObject1 as TEDBProgressInfo;
				Disposed_ = true;
			} // if
		} // Dispose

		[Browsable(false)]
		public uint Interval
		{
			get 
			{
				uint result = FInterval;
				return result;
			}
			set 
			{
				FInterval = value;
			}
		} // Interval
		[Browsable(false)]
		public uint TotalTime
		{
			get 
			{
				uint result = GetTotalTime();
				return result;
			}
		} // TotalTime
		[Browsable(false)]
		public TEDBProgressInfo ProgressInfo
		{
			get 
			{
				TEDBProgressInfo result = FProgressInfo;
				return result;
			}
		} // ProgressInfo

		/// <summary>
		/// Only the first, outermost call records the start ticks, resets the window and
		/// percentage, and sends an initial report. For example, two Starts leave FUseCount at 2,
		/// and the second Start has no other effect. The result of that initial DoProgress is
		/// discarded.
		/// </summary>
		public virtual void Start()
		{
			FUseCount = FUseCount + 1;
			if ( FUseCount == 1 )
			{
				FStartTicks = GetTickCount();
				FEndTicks = 0;
				FStartIntervalTicks = FStartTicks;
				FProgressInfo.Start();
				DoProgress();
			} // if
		} // Start

		/// <summary>
		/// Returns true without reporting unless exactly one operation is active. At depth 1 it
		/// reports when the percentage is 0 or 100, or when the window has lasted at least
		/// Interval. For example, if CalcElapsedTime gives 600 with Interval 1000, no report is
		/// sent; at 1000 it reports and starts a new window at the current ticks. The result of
		/// DoProgress is returned, and a new window starts whether the report returned true or
		/// false.
		/// </summary>
		public virtual bool CheckInterval()
		{
			bool result = true;
			if ( FUseCount == 1 )
			{
				FEndIntervalTicks = GetTickCount();
				if ( FProgressInfo.PercentDone == 0 || FProgressInfo.PercentDone == 100 || CalcElapsedTime(FStartIntervalTicks, FEndIntervalTicks) >= FInterval )
				{
					result = DoProgress();
					FStartIntervalTicks = FEndIntervalTicks;
				} // if
			} // if
			return result;
		} // CheckInterval

		/// <summary>
		/// Reports immediately at depth 1, ignoring the interval. At any other depth it returns
		/// true.
		/// </summary>
		public virtual bool UpdateProgress()
		{
			bool result = true;
			if ( FUseCount == 1 )
			{
				result = DoProgress();
			} // if
			return result;
		} // UpdateProgress

		/// <summary>
		/// A Finish without a matching Start is ignored, so the count never goes below zero. Only
		/// the call that brings it to zero stamps the end ticks, sets 100 percent and sends a final
		/// report, and that report's result is discarded.
		/// </summary>
		public virtual void Finish()
		{
			if ( FUseCount > 0 )
			{
				FUseCount = FUseCount - 1;
				if ( FUseCount == 0 )
				{
					FEndTicks = GetTickCount();
					FProgressInfo.Finish();
					DoProgress();
				} // if
			} // if
		} // Finish

		/// <summary>
		/// Messages sent while any operation is active are dropped.
		/// </summary>
		public virtual void Status([In] string StatusMsg)
		{
			if ( FUseCount == 0 )
			{
				DoStatus(StatusMsg);
			} // if
		} // Status

		public virtual void Log([In] string LogMsg)
		{
			DoLog(LogMsg);
		} // Log


		// *** Delphi compatibility ***
		public void Free()
		{
			TObjectHelper.Free(this);
		} // Free

		[return: TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		} // ClassType

		[TMethod(MethodKind.mkClassFunction)]
		public static string ClassName(TEDBProgressClass Self)
		{
			return TObjectHelper.ClassName(Self);
		} // ClassName

		[TMethod(MethodKind.mkClassFunction)]
		public static bool ClassNameIs(TEDBProgressClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		} // ClassNameIs

		[TMethod(MethodKind.mkClassFunction)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(TEDBProgressClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		} // ClassParent

		[TMethod(MethodKind.mkClassFunction)]
		public static Type ClassInfo(TEDBProgressClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		} // ClassInfo

		[TMethod(MethodKind.mkClassFunction)]
		public static bool InheritsFrom(TEDBProgressClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		} // InheritsFrom

		[TMethod(MethodKind.mkClassFunction)]
		public static MemberInfo MethodAddress(TEDBProgressClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		} // MethodAddress

		[TMethod(MethodKind.mkClassFunction)]
		public static string MethodName(TEDBProgressClass Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		} // MethodName

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		} // FieldAddress

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		} // Dispatch

		[CLSCompliant(false), ComVisible(false)]
		public class TEDBProgressClass : TClass
		{
			public static TEDBProgressClass ProgressClass;

			public TEDBProgressClass()
			{
				FInstanceTypeHandle = typeof(TEDBProgress).TypeHandle;
			}
			static TEDBProgressClass()
			{
				ProgressClass = new TEDBProgressClass();
				// As elsewhere in these units, forces the described type's class constructor to
				// run once the metaclass singleton exists.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBProgress).TypeHandle);
			}

			public virtual object CreateInstance()
			{
				object result;
				// TEDBProgress is abstract, so no instance is built and null is returned.
				result = null;
				return result;
			}
		}

		static TEDBProgress()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbprogress.Units.edbprogress).TypeHandle);
		}
	} // TEDBProgress
}
