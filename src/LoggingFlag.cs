using System;

namespace PelroDor
{
    /// <summary>
    /// Log levels, combined as flags in LogProperty.LogFlag; 0 switches logging off.
    /// </summary>
    [Flags]
    public enum LoggingFlag
    {
        ErrorLog = 1,
        WarningLog = 2,
        InformationLog = 4,
        DebugLog = 8,
        LOGGING_FLAG_CRITICAL = 16
    }
}
