/*
 * Extends the device contract with a 32-bit radio number and a settable AES key.
 */
using System;

namespace AT.Models.Devices
{
  public interface IWmbusDevice : IDevice
  {
    UInt32 RadioNumber { get; }
    Byte[] AesKey {get; set;}
  }
}
