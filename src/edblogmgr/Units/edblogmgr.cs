/*
 * Fixed sizes, field lengths, buffer sizes and category numbers for the log format; no code here
 * reads or writes a log.
 */
using edbcommon.Units;
using Borland.Delphi;
using Borland.Delphi.Classes;
using Borland.Delphi.System;

namespace edblogmgr.Units
{
    public sealed class edblogmgr
    {
        public const uint LOG_HEADER_SIZE = 4;
        public const ushort LOG_RECORD_SIZE = 1024;
        public const ushort LOG_DESCRIPTION_LENGTH = 300;
        public const byte LOG_PRODUCTTYPE_LENGTH = 10;
        public const byte LOG_ADDRESS_LENGTH = 16;
        public const byte LOG_USERNAME_LENGTH = 30;
        public const byte LOG_PROCESSNAME_LENGTH = 30;
        public const byte LOG_SESSIONNAME_LENGTH = 30;
        public const byte LOG_SESSIONDESC_LENGTH = 60;

        /// <summary>
        /// 31744 is 31 records of 1024 bytes, while the write buffer holds exactly one record.
        /// </summary>
        public const ushort LOG_READ_BUFFER_SIZE = 31744;
        public const ushort LOG_WRITE_BUFFER_SIZE = 1024;

        public const byte LOG_CATEGORY_INFORMATION = 0;
        public const byte LOG_CATEGORY_WARNING = 1;
        public const byte LOG_CATEGORY_ERROR = 2;
    }
}
