/*
 * Manager exposing a read-only scan period and a switch that suspends scanning.
 */
using System;

namespace AT.Prototypes
{
    public interface IDataSourceManager : IDisposable
    {
        int ScanPeriod { get; }

        bool ScanSuspended { get; set; }
    }
}
