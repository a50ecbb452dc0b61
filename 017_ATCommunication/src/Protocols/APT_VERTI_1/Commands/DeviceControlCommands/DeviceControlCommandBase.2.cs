using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.DeviceControlCommands
{
    /// <summary>
    /// Base for device control commands keyed by DeviceControlCommands; the byte constructor
    /// decodes immediately.
    /// </summary>
    public abstract class DeviceControlCommandBase : CommandDataRequest<Enums.DeviceControlCommands>
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса. 
        /// </summary>
        public DeviceControlCommandBase()
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса. 
        /// </summary>
        /// <param name="encodedData">Закодированные данные команды.</param>
        public DeviceControlCommandBase(byte[] encodedData)
        {
            // Decode calls the derived OnDecode before the derived constructor body runs, so
            // derived fields must not be needed by it.
            Decode(encodedData);
        }
    }
}
