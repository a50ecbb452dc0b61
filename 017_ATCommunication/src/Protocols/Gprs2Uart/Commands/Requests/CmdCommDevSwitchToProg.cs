using System;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Gprs2Uart.Commands.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    /// <summary>
    /// Klasa reprezentuj¹ca polecenie do HB - CMD_COMM_DEV_SWITCH_TO_PROG
    /// </summary>
    public class CmdCommDevSwitchToProg : CommandDataRequest<CommandCodes>
    {
        /// <summary>
        /// Port serwera
        /// </summary>
        public ushort ProgServerPort { get; private set; }

        /// <summary>
        /// Adres serwera
        /// </summary>
        public string ProgServerAddressIp { get; private set; }


        /// <summary>
        /// Inicjalizuje now¹ instancjê <see cref="CmdCommDevSwitchToProg"/>
        /// </summary>
        /// <param name="progServerAddressIp">Adres serwera w postaci tekstu (4 bajty trzeba zdekodowaæ &- tu tego nie robimy)</param>
        /// <param name="progServerPort">Port serwera</param>
        public CmdCommDevSwitchToProg(string progServerAddressIp, ushort progServerPort)
        {
            // This is the same 32-character limit as the address field shared with
            // CmdCommDevSetServer.
            if (progServerAddressIp.Length > 32)
            {
                throw new ArgumentException("Server address Ip must have at most 32 signs");
            }
            
            ProgServerAddressIp = progServerAddressIp;
            ProgServerPort = progServerPort;
        }

        /// <summary>
        /// Konstruktor wymagany przez refleksje - nie chcaæ stracic jednolitego przetwarzania komend - unikamy tworzenia tablicy Type
        /// mimo tego wszystkie komendy musz¹ udostêpniaæ konstruktor publiczny, czego komenda nie potrzebuje
        /// </summary>
        public CmdCommDevSwitchToProg()
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevSwitchToProg; }
        }


        /// <summary>
        /// The payload is 32 + 2 = 34 bytes: the zero-padded address followed by the port. Unlike
        /// CmdCommDevSetServer, no server type byte comes first. There is no OnDecode override, so
        /// decoding does nothing and leaves both properties unset.
        /// </summary>
        protected override byte[] OnEncode()
        {
            if (ProgServerAddressIp == null)
            {
                throw new ArgumentException("Server address IP is null");
            }
            byte[] ipAddress = CmdCommDevSetServer.StringToCharIpAddressBytes(ProgServerAddressIp);
            byte[] port = ProgServerPort.GetBytes(true);
            return ipAddress.Merge(port);
        }
    }
}
