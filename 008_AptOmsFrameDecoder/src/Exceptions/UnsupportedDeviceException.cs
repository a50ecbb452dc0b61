/*
 * Thrown by FrameDecoder when TerminalHelper has no terminal for the given type number. DeviceType
 * keeps that number.
 */
using System;
using System.Runtime.Serialization;

namespace Apt.OmsFrame.Decoder.Exceptions
{
    public class UnsupportedDeviceException : Exception
    {
        public int DeviceType { get; }

        public UnsupportedDeviceException(int deviceType) : base($"Device with id: {deviceType} is unsupported")
        {
            DeviceType = deviceType;
        }

        protected UnsupportedDeviceException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
