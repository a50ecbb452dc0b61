using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{

    /// <summary>
    /// Polecenie do HB. CMD_COMM_DEV_SET_PUK
    /// </summary>
    public class CmdCommDevSetPuk : CommandDataRequest<CommandCodes>
    {

        /// <summary>
        /// Kod PUK
        /// </summary>
        public string PukCode { get; private set; }

        /// <summary>
        /// Inicjalizuje now¹ instancjê <see cref="CmdCommDevSetPuk"/>
        /// </summary>
        /// <param name="pukCode">Kod Puk</param>
        public CmdCommDevSetPuk(string pukCode)
        {
            // The code must have exactly 16 characters. OnEncode sends the code bytes with no
            // padding, so the payload length rests on this check.
            if (pukCode.Length != 16)
            {
                throw new ArgumentException("Puk code must have 16 signs");
            }
            PukCode = pukCode;
        }

        /// <summary>
        /// Konstruktor wymagany przez refleksje - nie chcaæ stracic jednolitego przetwarzania komend - unikamy tworzenia tablicy Type
        /// mimo tego wszystkie komendy musz¹ udostêpniaæ konstruktor publiczny, czego komenda nie potrzebuje
        /// </summary>
        public CmdCommDevSetPuk()
        {
        }


        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevSetPuk; }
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
            PukCode = encodedData.ToAsciiString(0, 16);
        }


        protected override byte[] OnEncode()
        {
            if (PukCode == null)
            {
                throw new ArgumentException("Puk code is null");
            }
            // There is no padding or length check here. Decoded instances already hold 16
            // characters, as do instances built with the constructor that takes the code.
            return PukCode.GetBytes();
        }
    }
}
