using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    /// <summary>
    /// Klasa reprezentuj¹ca polecenie do HB - CMD_COMM_DEV_SET_PIN
    /// </summary>
    public class CmdCommDevSetPin : CommandDataRequest<CommandCodes>
    {
        /// <summary>
        /// Kod pin
        /// </summary>
        public string PinCode { get; private set; }

        /// <summary>
        /// Inicjalizuje now¹ instancjê <see cref="CmdCommDevSetPin"/>
        /// </summary>
        /// <param name="pinCode">Kod Pin</param>
        public CmdCommDevSetPin(string pinCode)
        {
            // The code must have exactly 16 characters. OnEncode sends the code bytes with no
            // padding, so the payload length rests on this check.
            if (pinCode.Length != 16)
            {
                throw new ArgumentException("Pin code must have 16 signs");
            }
            PinCode = pinCode;
        }


        /// <summary>
        /// Konstruktor wymagany przez refleksje - nie chcaæ stracic jednolitego przetwarzania komend - unikamy tworzenia tablicy Type
        /// mimo tego wszystkie komendy musz¹ udostêpniaæ konstruktor publiczny, czego komenda nie potrzebuje
        /// </summary>
        public CmdCommDevSetPin()
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevSetPin; }
        }

        /// <summary>
        /// This mirrors the constructor rule: exactly 16 bytes, all read as ASCII text.
        /// </summary>
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }
            if (encodedData.Length != 16)
            {
                throw new ArgumentException("Data lenght is incorrect");
            }
            PinCode = encodedData.ToAsciiString(0, 16);
        }

        protected override byte[] OnEncode()
        {
            if (PinCode == null)
            {
                throw new ArgumentException("Pin code is null");
            }

            // There is no padding or length check here. Decoded instances already hold 16
            // characters, as do instances built with the constructor that takes the code.
            return PinCode.GetBytes();
        }
    }
}
