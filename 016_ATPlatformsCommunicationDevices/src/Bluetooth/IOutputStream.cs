using System;

namespace AT.Platforms.Communication.Devices.Bluetooth
{
    /// <summary>
    /// The platform's socket output stream, as IStreamSocket hands it out.
    /// </summary>
    public interface IOutputStream : IDisposable
    {
    }
}
