using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6.Registers
{
    /// <summary>
    /// Коэффициент расчета ОЦК.
    /// </summary>
    public class EvaluationFactor : RegisterUInt16
    {
        /// <summary>
        /// Получает значение, указывающее, что байты числа имеет прямой порядок.
        /// </summary>
        public override bool IsLittleEndian => true;

        /// <summary>
        /// Получает значение, указывающее, что регистр только для чтения.
        /// </summary>
        public override bool IsReadOnly => true;

        /// <summary>
        /// Получает байт с кодом регистра.
        /// </summary>
        public override byte Number => (byte)MelmerelCommand.BearingsPointsFactor;

        /// <summary>
        /// Декодирует данные.
        /// </summary>
        /// <param name="data"> Данные. </param>
        protected override ushort OnDecode(byte[] data)
        {
            // The device stores the factor multiplied by 4, so decoding divides by 4 with integer
            // truncation; a raw 10 decodes to 2, losing the remainder.
            return (ushort)(base.OnDecode(data) / 4);
        }

        /// <summary>
        /// Кодирует данные.
        /// </summary>
        /// <param name="value"> Значение. </param>
        protected override byte[] OnEncode(ushort value)
        {
            // Inverse of decoding: the value is multiplied by 4 before writing, so 3 becomes 12; a
            // value above 16383 gives a product that no longer fits in 16 bits.
            return (value * 4).GetBytes(IsLittleEndian);
        }
    }
}
