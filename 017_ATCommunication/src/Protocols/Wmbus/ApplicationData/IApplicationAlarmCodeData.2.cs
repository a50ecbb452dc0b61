/*
 * Exposes an alarm code byte that is nullable, so it may be absent.
 */
using System;

namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
  public  interface IApplicationAlarmCodeData
    {
        Byte? AlarmCode { get; }
    }
}
