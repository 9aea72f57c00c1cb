/*
 * Declares shared callback delegates and byte-sized enums for stream seek origins and thread
 * priority levels.
 */
namespace edbcommon
{
	public delegate void TEDBNotifyEvent(object Sender);
	public enum TEDBStreamOrigin : byte { orBeginning = 0, orCurrent = 1, orEnd = 2 };
	public delegate void TEDBThreadMethod();
	public enum TEDBThreadPriority : byte { tpIdle = 0, tpLowest = 1, tpLower = 2, tpNormal = 3, tpHigher = 4, tpHighest = 5, tpTimeCritical = 6 };
}
