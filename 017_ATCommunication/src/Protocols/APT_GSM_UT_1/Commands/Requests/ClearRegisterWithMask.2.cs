using System;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    /// <summary>
    /// Очистить регистр по маске.
    /// </summary>
    public class ClearRegisterWithMask:CommandDataRequest<byte>
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public ClearRegisterWithMask()
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="mask">Маска регистра.</param>
        public ClearRegisterWithMask(ClearRegisterMask mask)
        {
            // Set before Encode, which throws without a mask.
            Mask = mask;
            Encode();
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="encodedData">Закодированные данные команды.</param>
        public ClearRegisterWithMask(byte[] encodedData)
        {
            // Decode fills Mask from byte 0 and the rest of the array.
            Decode(encodedData);
        }

        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code { get { return CommandCodes.ClearRegisterWithMask; } }

        public ClearRegisterMask Mask { get; private set; }

        /// <summary>
        /// Позволяет разбирать полученную команду в объект.
        /// </summary>
        /// <param name="encodedData">Закодированный массив байт.</param>
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) { throw new ArgumentNullException("encodedData"); }
            // Минимальная длина = 1
            if (encodedData.Length == 0) { throw new ArgumentOutOfRangeException("encodedData"); }

            // Byte 0 is the register code and the remaining bytes are the mask, e.g. 5 bytes give
            // a code and a 4-byte mask; one byte gives an empty mask.
            Mask = new ClearRegisterMask(encodedData[0], encodedData.GetSubArray(1, encodedData.Length - 1));
        }

        /// <summary>
        /// Позволяет закодировать объект в массив байт.
        /// </summary>
        /// <returns>Массив байт - закодированный объект.</returns>
        protected override byte[] OnEncode()
        {
            // Encoding needs a mask; the default constructor leaves it unset.
            if (Mask == null) throw new InvalidOperationException("No mask.");
            // One code byte plus the mask bytes.
            var result=new byte[1 + Mask.Mask.Length];
            result[0] = Mask.RegisterCode;
            Array.Copy(Mask.Mask, 0, result, 1, Mask.Mask.Length);
            return result;
        }
    }
}
