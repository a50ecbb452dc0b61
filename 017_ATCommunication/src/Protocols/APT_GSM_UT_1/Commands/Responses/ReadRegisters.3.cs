using System.Linq;
using AT.Communication.Devices.Tcp.APT_GSM_UT_1;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    /// <summary>
    /// Чтение регистров.
    /// </summary>
    public class ReadRegisters : CommandDataResponse<byte, byte>
    {
        /// <summary>
        /// Регистры.
        /// </summary>
        public byte[] RegistersData { get; private set; }

        /// <summary>
        /// Регистры.
        /// </summary>
        public IRegister[] Registers { get; private set; }


        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code { get { return CommandCodes.ReadRegisters; } }


        /// <summary>
        /// Декодирует данные, полученные с устройства.
        /// </summary>
        /// <param name="encodedData">Закодированные данные.</param>
        protected override void OnDecode(byte[] encodedData)
        {
            // The raw bytes are kept so that OnEncode can return them unchanged.
            RegistersData = encodedData;
            var registerproxy = new RegistersCollection();
            var coder = new RegisterCoderWithLength(false);
            coder.Decode(registerproxy, encodedData);
            // Registers are collected before the error check, so they are set even when decoding
            // then throws on the first failed register.
            Registers = registerproxy.GetReadRegisters(true).ToArray();
            if (coder.HasRegistersWithErrors) { throw new AtException(AtErrorCodes.RegisterHasError, coder.RegistersWithErrors[0].Error); }
        }

        /// <summary>
        /// Кодирует данные для отправки на устройство.
        /// </summary>
        /// <returns>Массив данных.</returns>
        protected override byte[] OnEncode()
        {
            // Returns the raw bytes stored at decode time.
            return RegistersData;
        }
    }
}
