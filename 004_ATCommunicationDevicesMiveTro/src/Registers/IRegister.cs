using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Registers
{
    /// <summary>
    /// Предоставляет доступ к регистрам.
    /// </summary>
    public interface IRegister
    {
        /// <summary>
        /// Тип регистра.
        /// </summary>
        Register Register { get; }
        /// <summary>
        /// Количество байт в регистре.
        /// </summary>
        int DataLength { get; }
        
        /// <summary>
        /// Encode register data.
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="index"></param>
        void Encode(byte[] destination, int index);
        
    }
}
