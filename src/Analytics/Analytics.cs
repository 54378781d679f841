/*
 * Defines status, logging and gender enums; LogLevel leaves None and CriticalOnly implicit, so
 * they are 0 and 1.
 */
using UnityEngine;

namespace Analytics
{
    public enum EventRecordStatus
    {
        Failed = 0,
        Recorded = 1,
        UniqueCountExceeded = 2,
        ParamsCountExceeded = 3,
        LogCountExceeded = 4,
        LoggingDelayed = 5
    }

    public enum LogLevel
    {
        None,
        CriticalOnly,
        Debug = 2,
        All = 3
    }

    public enum UserGender
    {
        None = 0,
        Male = 1,
        Female = 2
    };
}
