/*
 * Read-only header of application data: the access number, the status byte and the configuration
 * field.
 */
using AT.Communication.Protocols.Wmbus.Data;
using System;

namespace AT.Communication.Protocols.Wmbus.ApplicationData.Headers
{
  public  interface IApplicationDataHeader
    {
      Byte AccessNumber { get; }
      Byte Status { get; }
      ConfigurationField ConfigurationField { get; }
    }
}
