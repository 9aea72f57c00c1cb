/*
 * Declares compile-time constants only: a header size, field length limits and three category
 * codes, with no state or behaviour.
 */
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine;

namespace Evberel.TelriTia.Data.Engine.Units
{
	public sealed class edblogmgr
	{
		#region Constants

		public const uint LOG_HEADER_SIZE = 4;
		public const ushort LOG_DESCRIPTION_LENGTH = 300;

		public const byte LOG_PRODUCTTYPE_LENGTH = 10;

		public const byte LOG_ADDRESS_LENGTH = 16;
		public const byte LOG_USERNAME_LENGTH = 30;

		public const byte LOG_PROCESSNAME_LENGTH = 30;

		public const byte LOG_SESSIONNAME_LENGTH = 30;

		public const byte LOG_SESSIONDESC_LENGTH = 60;

		/// <summary>
		/// Category codes are bytes 0, 1 and 2; callers compile const values in, so changing one
		/// needs recompiling them.
		/// </summary>
		public const byte LOG_CATEGORY_INFORMATION = 0;

		public const byte LOG_CATEGORY_WARNING = 1;

		public const byte LOG_CATEGORY_ERROR = 2;

		#endregion
	}
}
