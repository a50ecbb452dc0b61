using System;
using System.Text;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Gprs2Uart.Commands.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{

    /// <summary>
    /// Klasa reprezentuj¹ca polecenie do HB - CMD_COMM_DEV_SET_SERVER
    /// </summary>
    public class CmdCommDevSetServer : CommandDataRequest<CommandCodes>
    {

        /// <summary>
        /// Typ serwera
        /// </summary>
        public ServerType ServerType { get; private set; }


        /// <summary>
        /// Adres serwera - bajty
        /// </summary>
        public string ServerAddressIp { get; private set; }

        /// <summary>
        /// Port serwera
        /// </summary>
        public ushort ServerPort { get; private set; }

        /// <summary>
        /// Inicjalizuje now¹ instancjê <see cref="CmdCommDevSetServer"/>
        /// </summary>
        /// <param name="serverType">Typ serwera</param>
        /// <param name="serverIp">Adres serwera w postaci tekstu (4 bajty trzeba zdekodowaæ &- tu tego nie robimy)</param>
        /// <param name="serverPort">Port serwera</param>
        public CmdCommDevSetServer(ServerType serverType, string serverIp, ushort serverPort)
        {
            // 32 characters is the width of the address field built by StringToCharIpAddressBytes.
            // Longer text would be cut off there, so it is rejected here.
            if (serverIp.Length > 32)
            {
                throw new ArgumentException("Server address Ip must have at most 32 signs");
            }
            ServerType = serverType;
            ServerAddressIp = serverIp;
            ServerPort = serverPort;
        }

        /// <summary>
        /// Konstruktor wymagany przez refleksje - nie chcaæ stracic jednolitego przetwarzania komend - unikamy tworzenia tablicy Type
        /// mimo tego wszystkie komendy musz¹ udostêpniaæ konstruktor publiczny, czego komenda nie potrzebuje
        /// </summary>
        public CmdCommDevSetServer()
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevSetServer; }

        }

        /// <summary>
        /// The payload is 1 + 32 + 2 = 35 bytes: [0] server type, [1..32] address text, [33..34]
        /// port. The port uses the same byte-order flag as OnEncode.
        /// </summary>
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }
            if (encodedData.Length != 35)
            {
                throw new ArgumentException("Data lenght is incorrect");
            }
            ServerType = (ServerType)encodedData[0];
            // The address is read as UTF-8 from offset 1 over the full 32-byte field, including
            // its zero padding.
            ServerAddressIp = StringExtension.GetString(Encoding.UTF8, encodedData, (byte)0, 1, 32);
            ServerPort = encodedData.ToUInt16(33, true);
        }

        protected override byte[] OnEncode()
        {
            if (ServerAddressIp == null)
            {
                throw new ArgumentException("Server address IP is null");
            }
            // The encoding uses the same 35-byte layout that OnDecode expects: type byte, 32
            // address bytes, then 2 port bytes.
            byte[] ipAddress = StringToCharIpAddressBytes(ServerAddressIp);
            var firstPart = new[] { (byte)ServerType }.Merge(ipAddress);
            byte[] port = ServerPort.GetBytes(true);
            return firstPart.Merge(port);
        }

        /// <summary>
        /// Zwraca przekodowany adres IP ze stringu na zestaw bajtów w postaci ascii.
        /// Jeœli inputData bêdzie pusty tablica bajtów bêdzie wype³niona zerami
        /// </summary>
        /// <param name="ipString">ci¹g znaków</param>
        /// <returns>przekodowany adres IP</returns>
        internal static byte[] StringToCharIpAddressBytes(string ipString)
        {
            // Null is rejected, but an empty string is valid and gives 32 zero bytes.
            if (ipString == null)
            {
                throw new ArgumentNullException("ipString");
            }
            byte[] ipArray = new byte[32];
            for (int i = 0; i < ipArray.Length; i++)
            {
                //wstawiamy znak o kodzie ASCII 0 tutaj. 
                if (i >= ipString.Length)
                {
                    ipArray[i] = 0;
                }
                else
                {
                    ipArray[i] = (byte)ipString[i];
                }
            }
            return ipArray;
        }
    }
}
