using System;
using System.Text;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Gprs2Uart.Commands.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    /// <summary>
    /// Ustawienie nazwy APN usługi GPRS
    /// </summary>
    public class CmdCommDevSetApnName : CommandDataRequest<CommandCodes>
    {
        /// <summary>
        /// Nazwa APN usługi GPRS.
        /// </summary>
        /// <remarks>
        /// Maksymalna liczba znaków to 16.
        /// </remarks>
        public string ApnName { get; private set; }

        /// <summary>
        /// Inicjalizuje instancję klasy CmdCommDevSetApnName.
        /// </summary>
        /// <param name="apnName">
        /// Nazwa APN usługi GPRS.
        /// </param>
        /// <remarks>
        /// Nazwa APN nie dłuższa niż 16 znaków.
        /// </remarks>
        public CmdCommDevSetApnName(string apnName)
        {
            // Sixteen characters is the size of the fixed field that OnEncode writes.
            if (apnName.Length > 16)
                throw new ArgumentException("APN name must have at most 16 signs");

            ApnName = apnName;
        }

        /// <summary>
        /// Inicjalizuje instancję klasy CmdCommDevSetApnName.
        /// </summary>
        public CmdCommDevSetApnName()
        {

        }

        public override CommandCodes Code => CommandCodes.CmdCommDevSetApnName;

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));

            // Payloads shorter than 16 bytes are accepted, so a device may send the name without
            // padding.
            if (encodedData.Length > 16)
                throw new ArgumentException("Data lenght is incorrect");

            ApnName = ArrayExtension.ToString(encodedData);
        }

        protected override byte[] OnEncode()
        {
            if (ApnName == null)
                throw new ArgumentException("Apn name is null");

            if (ApnName.Length > 17)
                throw new ArgumentException("Apn name lenght is incorrect");

            // The name always goes out in a 16-byte field. Unused trailing bytes stay zero, so a
            // shorter name is zero-padded. If the encoded bytes exceed 16, Array.Copy throws.
            var data = new byte[16];

            var encodedApnName = ApnName.GetBytes();
            Array.Copy(encodedApnName, data, encodedApnName.Length);

            return data;
        }
    }

    /// <summary>
    /// Ustawienie kodu PIN karty SIM
    /// </summary>
    public class CmdCommDevSetPin : CommandDataRequest<CommandCodes>
    {
        /// <summary>
        /// Kod PIN karty SIM
        /// </summary>
        /// <remarks>
        /// Kod PIN składa się z 16 znaków.
        /// </remarks>
        public string PinCode { get; private set; }

        /// <summary>
        /// Inicjalizuje instancję klasy CmdCommDevSetPin.
        /// </summary>
        /// <param name="pinCode">
        /// Kod PIN karty SIM.
        /// </param>
        /// <remarks>
        /// Kod PIN składa się z 16 znaków.
        /// </remarks>
        public CmdCommDevSetPin(string pinCode)
        {
            // The code must be exactly 16 characters, because OnEncode sends GetBytes without
            // padding and OnDecode expects exactly 16 bytes back.
            if(pinCode.Length != 16)
                throw new ArgumentException("Pin code must have 16 signs");

            PinCode = pinCode;
        }

        /// <summary>
        /// Inicjalizuje instancję klasy CmdCommDevSetPin.
        /// </summary>
        public CmdCommDevSetPin()
        {
                
        }

        public override CommandCodes Code => CommandCodes.CmdCommDevSetPin;

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));

            if (encodedData.Length != 16)
                throw new ArgumentException("Data lenght is incorrect");

            PinCode = encodedData.ToAsciiString(0, 16);
        }

        protected override byte[] OnEncode()
        {
            // An instance made with the parameterless constructor has no code until OnDecode runs,
            // so encoding it throws here.
            if (PinCode == null)
                throw new ArgumentException("Pin code is null");

            return PinCode.GetBytes();
        }
    }

    /// <summary>
    /// Ustawienie kodu PUK karty SIM
    /// </summary>
    public class CmdCommDevSetPuk : CommandDataRequest<CommandCodes>
    {
        /// <summary>
        /// Kod PUK karty SIM.
        /// </summary>
        /// <remarks>
        /// Kod PUK składa się z 16 znaków.
        /// </remarks>
        public string PukCode { get; private set; }

        /// <summary>
        /// Inicjalizuje instancję klasy CmdCommDevSetPuk.
        /// </summary>
        /// <param name="pukCode">
        /// Kod PUK karty SIM.
        /// </param>
        /// <remarks>
        /// Kod PUK składa się z 16 znaków.
        /// </remarks>
        public CmdCommDevSetPuk(string pukCode)
        {
            // The code must be exactly 16 characters, because OnEncode sends GetBytes without
            // padding and OnDecode expects exactly 16 bytes back.
            if (pukCode.Length != 16)
                throw new ArgumentException("Puk code must have 16 signs");

            PukCode = pukCode;
        }

        /// <summary>
        /// Inicjalizuje instancję klasy CmdCommDevSetPuk.
        /// </summary>
        public CmdCommDevSetPuk()
        {

        }

        public override CommandCodes Code => CommandCodes.CmdCommDevSetPuk;

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));

            if (encodedData.Length != 16)
                throw new ArgumentException("Data lenght is incorrect");

            PukCode = encodedData.ToAsciiString(0, 16);
        }

        protected override byte[] OnEncode()
        {
            // An instance made with the parameterless constructor has no code until OnDecode runs,
            // so encoding it throws here.
            if (PukCode == null)
                throw new ArgumentException("Puk code is null");

            return PukCode.GetBytes();
        }
    }

    /// <summary>
    /// Ustawienie informacji o serwerze, z którym komunikować się ma komunikator.
    /// </summary>
    public class CmdCommDevSetServer : CommandDataRequest<CommandCodes>
    {
        /// <summary>
        /// Rodzaj serwera
        /// </summary>
        public ServerType ServerType { get; private set; }

        /// <summary>
        /// Adres serwera
        /// </summary>
        public string ServerAddressIp { get; private set; }

        /// <summary>
        /// Numer portu serwera
        /// </summary>
        public UInt16 ServerPort { get; private set; }

        /// <summary>
        /// Inincjalizuje instancję klasy CmdCommDevSetServer.
        /// </summary>
        /// <param name="serverType">
        /// Rodzaj serwera.
        /// </param>
        /// <param name="serverIp">
        /// Adres IP serwera.
        /// </param>
        /// <param name="serverPort">
        /// Numer portu.
        /// </param>
        /// <remarks>
        /// Adres serwera nie może być dłuższy niż 32 znaki.
        /// </remarks>
        public CmdCommDevSetServer(ServerType serverType, string serverIp, UInt16 serverPort)
        {
            // Thirty-two characters is the size of the address field that
            // StringToCharIpAddressBytes produces.
            if (serverIp.Length > 32)
                throw new ArgumentException("Server address Ip must have at most 32 signs");
            ServerType = serverType;
            ServerAddressIp = serverIp;
            ServerPort = serverPort;
        }

        /// <summary>
        /// Inicjalizuje instancję klasy CmdCommDevSetServer.
        /// </summary>
        public CmdCommDevSetServer()
        {

        }

        public override CommandCodes Code => CommandCodes.CmdCommDevSetServer;

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));

            // The layout is 35 bytes: one server type byte at offset 0, the 32-byte address at
            // offsets 1 to 32, and the 2-byte port at offsets 33 and 34.
            if (encodedData.Length != 35)
                throw new ArgumentException("Data lenght is incorrect");

            ServerType = (ServerType) encodedData[0];
            ServerAddressIp = Encoding.UTF8.GetString(encodedData, (byte)0, 1, 32);
            // This uses the same flag as ServerPort.GetBytes(true) in OnEncode, so a decoded port
            // matches an encoded one.
            ServerPort = encodedData.ToUInt16(33, true);
        }

        protected override byte[] OnEncode()
        {
            if (ServerAddressIp == null)
                throw new ArgumentException("Server address IP is null");

            var serverAddressIpArray = StringToCharIpAddressBytes(ServerAddressIp);

            var serverTypeArray = new[] {(byte)ServerType};

            var mergedAdressServerTypeArray = serverTypeArray.Merge(serverAddressIpArray);

            var serverPortArray = ServerPort.GetBytes(true);

            var totalMergedArray = mergedAdressServerTypeArray.Merge(serverPortArray);

            return totalMergedArray;
        }

        internal static byte[] StringToCharIpAddressBytes(string ipString)
        {
            if (ipString == null)
                throw new ArgumentNullException(nameof(ipString));

            var ipAdress = new byte[32];
            for (var i = 0; i < ipAdress.Length; i++)
            {
                if (i >= ipString.Length)
                {
                    ipAdress[i] = 0;
                }
                else
                {
                    ipAdress[i] = (byte)ipString[i];
                }
            }

            return ipAdress;
        }
    }

    /// <summary>
    /// Ustawia status produktu. Komenda wymagana przez dział produkcji.
    /// </summary>
    public class CmdCommDevStatus : CommandDataRequest<CommandCodes>
    {
        /// <summary>
        /// This command carries no payload, only its code.
        /// </summary>
        public override CommandCodes Code => CommandCodes.CmdCommDevStatus;

        public CmdCommDevStatus()
        {

        }
    }

    /// <summary>
    /// Ustawia IP i port serwera programującego. Powoduje restart komunikatora.
    /// </summary>
    public class CmdCommDevSwitchToProg : CommandDataRequest<CommandCodes>
    {
        /// <summary>
        /// Numer portu serwera programującego
        /// </summary>
        public UInt16 ProgServerPort { get; private set; }

        /// <summary>
        /// Adres serwera programującego
        /// </summary>
        public string ProgServerAddressIp { get; private set; }


        /// <summary>
        /// Inincjalizuje instancję klasy CmdCommDevSwitchToProg.
        /// </summary>
        /// <param name="progServerAddressIp">
        /// Adres IP serwera programującego.
        /// </param>
        /// <param name="progServerPort">
        /// Numer portu serwera programującego.
        /// </param>
        /// <remarks>
        /// Adres serwera nie może być dłuższy niż 32 znaki.
        /// </remarks>
        public CmdCommDevSwitchToProg(string progServerAddressIp, UInt16 progServerPort)
        {
            if (progServerAddressIp.Length > 32)
                throw new ArgumentException("Server address Ip must have at most 32 signs");
            ProgServerAddressIp = progServerAddressIp;
            ProgServerPort = progServerPort;
        }

        /// <summary>
        /// Inicjalizuje instancję klasy CmdCommDevSwitchToProg.
        /// </summary>
        public CmdCommDevSwitchToProg()
        {
        }

        public override CommandCodes Code => CommandCodes.CmdCommDevSwitchToProg;

        /// <summary>
        /// The layout is 34 bytes, a 32-byte address followed by a 2-byte port, with no server type
        /// byte as in CmdCommDevSetServer.
        /// </summary>
        protected override byte[] OnEncode()
        {
            if (ProgServerAddressIp == null)
                throw new ArgumentException("Server address IP is null");

            var serverAddressIpArray = CmdCommDevSetServer.StringToCharIpAddressBytes(ProgServerAddressIp);

            // The port uses the same byte-order flag as CmdCommDevSetServer.
            var serverPortArray = ProgServerPort.GetBytes(true);
            var mergedAdressServerPortyArray = serverAddressIpArray.Merge(serverPortArray);

            return mergedAdressServerPortyArray;
        }
    }
}
