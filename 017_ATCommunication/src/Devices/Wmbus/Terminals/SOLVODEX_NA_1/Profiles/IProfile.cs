/*
 * A disposable profile exposing its read data, an error and a HasError flag.
 */
using System;
using AT.Communication.Reads;
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Profiles
{
    public interface IProfile : IDisposable
    {
        ReadData[] Value { get; }
        Exception Error { get; }
        bool HasError { get; }
    }
}
