using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6.Registers
{
    /// <summary>
    /// Показания за прошлый месяц.
    /// </summary>
    public class BearingsPrevMonth : RegisterUInt16
    {
        /// <summary>
        /// Получает значение, указывающее, что байты числа имеет обратный порядок.
        /// </summary>
        public override bool IsLittleEndian => true;

        /// <summary>
        /// Получает байт с кодом регистра.
        /// </summary>
        public override byte Number => (byte)MelmerelCommand.BearingsPrevMonth;

        /// <summary>
        /// Получает значение, указывающее, что регистр только для чтения.
        /// </summary>
        public override bool IsReadOnly => true;
    }
}
