/*
 * The base exception for Bluetooth device failures; it passes a message and an optional inner
 * exception to Exception.
 */
using System;

namespace AT.Platforms.Communication.Devices.Bluetooth
{
    public class BluetoothDeviceException : Exception
    {
        public BluetoothDeviceException(string message)
            : base(message) { }

        public BluetoothDeviceException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
