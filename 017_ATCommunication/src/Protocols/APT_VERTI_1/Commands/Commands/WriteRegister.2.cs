using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// Запись регистров.
    /// </summary>
    public class WriteRegister:CommandBase
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public WriteRegister()
        {
            
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public WriteRegister(IEnumerable<IRegister> registersToWrite)
        {
            // The sequence is copied into an array once, so later changes to the source do not
            // alter what was encoded.
            RegData = registersToWrite.ToArray();
            Encode();
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="encodedData">Закодированный массив байт.</param>
        public WriteRegister(byte[] encodedData) : base(encodedData)
        {
            
        }

        /// <summary>
        /// Код команды.
        /// </summary>
        public override CommandCodes Code { get { return CommandCodes.WriteRegister; } }

        /// <summary>
        /// Регистры.
        /// </summary>
        public IRegister[] RegData { get; private set; }

        /// <summary>
        /// Позволяет разбирать полученную команду в обьект.
        /// </summary>
        /// <param name="encodedData">Закодированный массив байт.</param>
        /// <exception cref="ArgumentNullException">Пустой массив.</exception>

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) { throw new ArgumentNullException("encodedData"); }
            // Registers are coded with their length, the same coder and flag as in OnEncode, so
            // encode and decode stay symmetric.
            var coder=new RegisterCoderWithLength(false);
            coder.Decode(new RegistersCollection(), encodedData);
            RegData = coder.DecodedRegisters.ToArray();
        }

        /// <summary>
        /// Позволяет закодировать объект в массив байт.
        /// </summary>
        /// <returns>Массив байт - закодированный объект.</returns>
        protected override byte[] OnEncode()
        {
            // A missing register list is encoded as an empty one rather than failing.
            if (RegData == null) RegData = new IRegister[0];
            var coder = new RegisterCoderWithLength(false);
            return coder.Encode(RegData);
        }
    }
}
