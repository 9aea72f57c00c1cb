/*
 * Plain value records that split dates, times, timestamps and year-month or day-time intervals
 * into integer fields. None of them check their ranges; they only carry numbers between callers.
 * Each struct's static constructor forces the class constructor of edbdatetime.Units.edbdatetime
 * to run, so that unit's static state is set up before any of these types is first used.
 */
namespace edbdatetime {
    using Borland.Delphi;
    using edbdatetime;
    using edbmessages;
    using edboptions;
    using edbstring;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    public struct TEDBParsedDate {
        
        public int Year;
        
        public int Month;
        
        public int Day;
        
        /// <summary>
        /// Running the unit's class constructor here means code that touches only this struct still
        /// triggers the unit's static setup. Every struct below repeats the same call.
        /// </summary>
        static TEDBParsedDate() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdatetime.Units.edbdatetime).TypeHandle);
        }
    }
    
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    public struct TEDBParsedTime {
        
        public int Hour;
        
        public int Minute;
        
        public int Second;
        
        public int MSecond;
        
        static TEDBParsedTime() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdatetime.Units.edbdatetime).TypeHandle);
        }
    }
    
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    public struct TEDBParsedTimeStamp {
        
        /// <summary>
        /// A timestamp is just the two parsed halves side by side; nothing links them or checks one
        /// against the other.
        /// </summary>
        public edbdatetime.TEDBParsedDate ParsedDate;
        
        public edbdatetime.TEDBParsedTime ParsedTime;
        
        static TEDBParsedTimeStamp() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdatetime.Units.edbdatetime).TypeHandle);
        }
    }
    
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    public struct TEDBParsedYearMonthInterval {
        
        public int Years;
        
        public int Months;
        
        static TEDBParsedYearMonthInterval() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdatetime.Units.edbdatetime).TypeHandle);
        }
    }
    
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    public struct TEDBParsedDayTimeInterval {
        
        public int Days;
        
        /// <summary>
        /// Days is 32-bit, but the hour, minute, second and millisecond parts are 64-bit, so an
        /// interval can hold counts of these smaller units beyond the int range.
        /// </summary>
        public long Hours;
        
        public long Minutes;
        
        public long Seconds;
        
        public long MSeconds;
        
        static TEDBParsedDayTimeInterval() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdatetime.Units.edbdatetime).TypeHandle);
        }
    }
    
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    internal struct TTimeStamp {
        
        public int Time;
        
        public int Date;
        
        static TTimeStamp() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdatetime.Units.edbdatetime).TypeHandle);
        }
    }
}
