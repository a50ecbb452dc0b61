using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    /// <summary>
    /// Klasa reprezentuj¹ca polecenie do HB - CMD_COMM_DEV_SET_APN_NAME
    /// </summary>
    public class CmdCommDevSetApnName : CommandDataRequest<CommandCodes>
    {
        /// <summary>
        /// Nazwa Punktu Dostêpowego GPRS
        /// </summary>
        public string ApnName { get; private set; }

        /// <summary>
        /// Inicjalizuje now¹ instancjê <see cref="CmdCommDevSetApnName"/>
        /// </summary>
        /// <param name="apnName">Nazwa Punktu Dostêpowego GPRS</param>
        public CmdCommDevSetApnName(string apnName)
        {
            // A name may have at most 16 characters, which is the width of the block built in
            // OnEncode. A full 16-character name leaves no zero byte after it.
            if (apnName.Length > 16)
            {
                throw new ArgumentException("APN name must have at most 16 signs");
            }
            ApnName = apnName;
        }

        /// <summary>
        /// Konstruktor wymagany przez refleksje - nie chcaæ stracic jednolitego przetwarzania komend - unikamy tworzenia tablicy Type
        /// mimo tego wszystkie komendy musz¹ udostêpniaæ konstruktor publiczny, czego komenda nie potrzebuje
        /// </summary>
        public CmdCommDevSetApnName()
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevSetApnName; }
        }

        /// <summary>
        /// Any payload from 0 to 16 bytes is accepted, so a short name arrives without padding.
        /// </summary>
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }
            if (encodedData.Length > 16)
            {
                throw new ArgumentException("Data lenght is incorrect");
            }
            ApnName = ArrayExtension.ToString(encodedData);
        }

        protected override byte[] OnEncode()
        {
            if (ApnName == null)
            {
                throw new ArgumentException("Apn name is null");
            }
            if (ApnName.Length > 17)
            {
                throw new ArgumentException("Apn name lenght is incorrect");
            }
            // This is a fixed 16-byte field with the name at the start and zeros after it. For
            // example, "internet" fills 8 bytes and leaves 8 zero bytes.
            var result = new byte[16];
            byte[] apnNameBytes = ApnName.GetBytes();
            Array.Copy(apnNameBytes, result, apnNameBytes.Length);
            return result;
        }
    }
}
