/*
 * Contract exposing a device's type and its model as an untyped Enum.
 */
using System;

namespace AT.Models.Devices
{
  public interface IDevice
  {
    Types Type { get; }
    Enum Model { get; }
  }
}
