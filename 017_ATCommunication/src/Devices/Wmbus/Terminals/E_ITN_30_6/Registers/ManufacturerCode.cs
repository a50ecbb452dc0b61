using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6.Registers
{
    /// <summary>
    /// Код производителя.
    /// </summary>
    public class ManufacturerCode : RegisterUInt16
    {
        /// <summary>
        /// Получает значение, указывающее, что байты числа имеет прямой порядок.
        /// </summary>
        public override bool IsLittleEndian => true;

        /// <summary>
        /// Получает байт с кодом регистра.
        /// </summary>
        public override byte Number => 18;

        /// <summary>
        /// Получает значение, указывающее, что регистр только для чтения.
        /// </summary>
        public override bool IsReadOnly => true;
    }
}
