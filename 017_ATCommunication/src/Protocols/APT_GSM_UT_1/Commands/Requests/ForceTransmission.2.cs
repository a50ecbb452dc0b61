using System;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    /// <summary>
    /// Команда ПРИНУДИТЕЛЬНО открыть канал связи с АСКУЭ.
    /// </summary>
    public class ForceTransmission: CommandDataRequest<byte>
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="encodedData"> закодированные данные</param>
        public ForceTransmission(byte[] encodedData)
        {
            // Decode fills AccessCode and throws on a payload of the wrong length.
            Decode(encodedData);
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public ForceTransmission()
        {
            
        }

        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code { get { return CommandCodes.ForceTransmission; } }

        /// <summary>
        /// Код доступа к АСКУЭ.
        /// </summary>
        public ushort AccessCode { get; private set; }


        /// <summary>
        /// Разобрать данные в команду.
        /// </summary>
        /// <param name="encodedData">Закодированный массив.</param>
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) { throw new ArgumentNullException("encodedData"); }

            // The payload must be exactly two bytes; any other length is rejected with
            // ArgumentNullException.
            if (encodedData.Length != 2) { throw new ArgumentNullException("encodedData"); }

            // Two BCD bytes hold four decimal digits, so the value is in the range 0..9999.
            AccessCode = Bcd.ToUInt16(encodedData, 0, 2, true);
        }

        /// <summary>
        /// Закодировать фрейм.
        /// </summary>
        /// <returns> Закодированные данные.</returns>
        protected override byte[] OnEncode()
        {
            // Two BCD bytes hold only four digits, so 10000 and above cannot be encoded.
            if(AccessCode>9999)  throw new InvalidOperationException("encodedData");

            return Bcd.GetBytes(AccessCode, true, 2);
        }
    }
}
