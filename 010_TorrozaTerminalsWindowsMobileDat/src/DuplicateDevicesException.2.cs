using System;
using AT.Communication.Devices.Wmbus;

/// <summary>
/// Thrown when devices break the unique index on the device key; the conflicting devices travel
/// with it.
/// </summary>
public class DuplicateDevicesException : Exception
{
    /// <summary>Дублирующиеся устройства (нарушение уникального индекса ключа устройства)</summary>
    public TerminalDeviceBase[] Devices { get; private set; }

    /// <summary>Объект исключения.</summary>
    public DuplicateDevicesException()
    {
    }

    /// <summary>Объект исключения.</summary>
    /// <param name="message">Сообщение об отказе.</param>
    public DuplicateDevicesException(string message)
        : base(message)
    {
    }

    /// <summary>Объект исключения.</summary>
    /// <param name="devices">Дублирующиеся устройства</param>
    public DuplicateDevicesException(TerminalDeviceBase[] devices)
        : this("Duplicate devices", devices)
    {
    }

    /// <summary>Объект исключения.</summary>
    /// <param name="message">Сообщение об отклонении.</param>
    /// <param name="devices">Дублирующиеся устройства</param>
    public DuplicateDevicesException(string message, TerminalDeviceBase[] devices)
        : base(message)
    {
        // The passed array is stored as is; constructors without devices leave this null.
        Devices = devices;
    }

    /// <summary>Объект исключения.</summary>
    /// <param name="message">Сообщение об ошибке.</param>
    /// <param name="inner">Внутреннее исключение.</param>
    public DuplicateDevicesException(string message, Exception inner)
        : base(message, inner)
    {
    }
}
