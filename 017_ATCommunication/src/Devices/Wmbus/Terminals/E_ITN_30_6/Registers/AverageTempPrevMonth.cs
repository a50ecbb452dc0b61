using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6.Registers
{
    /// <summary>
    /// Средняя температура за предыдущий месяц.
    /// </summary>
    internal class AverageTempPrevMonth : Register<decimal>
    {
        /// <summary>
        /// Получает или задает количество байтов в регистре.
        /// </summary>
        public override byte Length
        {
            // The length is fixed at 2 bytes and assignments are ignored.
            get
            {
                return 2;
            }
            set
            {
            }
        }

        /// <summary>
        /// Получает байт с кодом регистра.
        /// </summary>
        public override byte Number => (byte)MelmerelCommand.AverageTempPrevMonth;

        /// <summary>
        /// Получает значение, указывающее, что регистр только для чтения.
        /// </summary>
        public override bool IsReadOnly => true;

        /// <summary>
        /// Декодирует данные.
        /// </summary>
        /// <param name="data"> Данные. </param>
        protected override decimal OnDecode(byte[] data)
        {
            // The raw value is fixed-point with 8 fractional bits; raw 0x1580 (5504) decodes to
            // 21.5 degrees.
            return (decimal)data.ToUInt16(0, true) / 256M;
        }

        /// <summary>
        /// Кодирует данные.
        /// </summary>
        /// <param name="value"> Значение. </param>
        protected override byte[] OnEncode(decimal value)
        {
            // Scaling by 256 before the cast truncates any finer fraction; values outside 0 to
            // about 255.99 do not fit 16 bits.
            return ((UInt16)(value * 256)).GetBytes(true);
        }
    }
}
