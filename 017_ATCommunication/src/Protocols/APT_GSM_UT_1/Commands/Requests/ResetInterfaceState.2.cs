using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    /// <summary>
    /// Сбросить состояния интерфейса.
    /// </summary>
    public class ResetInterfaceState:CommandDataRequest<byte>
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public ResetInterfaceState()
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="resetInterface0">Учитывать интерфейс 0?</param>
        /// <param name="resetInterface1">Учитывать интерфейс 1?</param>
        /// <param name="resetInterface2">Учитывать интерфейс 2?</param>
        /// <param name="resetInterface3">Учитывать интерфейс 3?</param>
        public ResetInterfaceState(bool resetInterface0, bool resetInterface1, bool resetInterface2, bool resetInterface3)
        {
            // Flags are set before Encode, which lists the selected interface numbers.
            ResetInterface0 = resetInterface0;
            ResetInterface1 = resetInterface1;
            ResetInterface2 = resetInterface2;
            ResetInterface3 = resetInterface3;
            Encode();
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="encodedData">Закодированные данные команды.</param>
        public ResetInterfaceState(byte[] encodedData)
        {
            Decode(encodedData);
        }

        /// <summary>
        /// Учитывать интерфейс 0?
        /// </summary>
        public bool ResetInterface0 { get; private set; }

        /// <summary>
        /// Учитывать интерфейс 1?
        /// </summary>
        public bool ResetInterface1 { get; private set; }

        /// <summary>
        /// Учитывать интерфейс 2?
        /// </summary>
        public bool ResetInterface2 { get; private set; }

        /// <summary>
        /// Учитывать интерфейс 3?
        /// </summary>
        public bool ResetInterface3 { get; private set; }

        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code { get { return CommandCodes.ResetInterfaceState; } }


        /// <summary>
        /// Позволяет разбирать полученную команду в обьект.
        /// </summary>
        /// <param name="encodedData">Закодированный массив байт.</param>
        /// <exception cref="ArgumentOutOfRangeException"> массив неправильной длины</exception>
        /// <exception cref="ArgumentNullException">Пустой массив.</exception>
        protected override void OnDecode(byte[] encodedData)
        {
            // Проверка входных данных.
            if (encodedData == null) { throw new ArgumentNullException("encodedData"); }

            //Разбор.
            ResetInterface0 = false;
            // All flags are reset first, so an empty payload means no interface is selected.
            ResetInterface1 = false;
            ResetInterface2 = false;
            ResetInterface3 = false;
            for (var i = 0; i < encodedData.Length; i++)
            {
                // At most four entries are read; anything past the fourth byte is ignored.
                if (i == 4) break;
                // Each byte is an interface number 0..3, in any order; repeating one is accepted.
                switch (encodedData[i])
                {
                    case 0:
                        ResetInterface0 = true;
                        break;
                    case 1:
                        ResetInterface1 = true;
                        break;
                    case 2:
                        ResetInterface2 = true;
                        break;
                    case 3:
                        ResetInterface3 = true;
                        break;
                    // Numbers above 3 reject the whole payload.
                    default: throw new ArgumentException("Invalid interface number", "encodedData");
                }
            }
        }

        /// <summary>
        /// Позволяет закодировать объект в массив байт.
        /// </summary>
        /// <returns>Массив байт - закодированный объект.</returns>
        protected override byte[] OnEncode()
        {
            // One byte per selected interface, e.g. interfaces 0 and 2 give two bytes {0, 2}.
            var result =
                new byte[(ResetInterface0 ? 1 : 0) + (ResetInterface1 ? 1 : 0) + (ResetInterface2 ? 1 : 0) + (ResetInterface3 ? 1 : 0)];
            var j = -1;
            
            // Interface 0 is written only by moving past a slot, which keeps its value 0 from the
            // new array; it must come first so its slot is position 0.
            if (ResetInterface0) { j++; }
            // Интерфейс 0 кодируется значением по умолчанию 0х00.
            if (ResetInterface1) { result[++j] = 1;  }
            if (ResetInterface2) { result[++j] = 2; }
            if (ResetInterface3) { result[++j] = 3; }
            return result;
        }
    }
}
