/*
 * Drives one TCP-connected device by wrapping protocol commands in APT_VERTI_2 frames and passing
 * them to the inherited RunRequest. Each public command method builds exactly one command:
 * disconnect, register read or write, server change, or firmware update. GetTransaction sends
 * those frames through the device-specific Transaction type and leaves other frames to the base
 * class. DecodeWFrame fills the identity and radio properties from a fixed 23-byte payload, so Hw,
 * Sw, SerialNumber, Rssi, Lac and Cid keep their defaults until such a frame is decoded.
 */
using System;
using System.Text.RegularExpressions;
using AT.Communication.Protocols.APT_VERTI_2;
using AT.Communication.Protocols.APT_VERTI_2.Commands.Commands;
using AT.Communication.Protocols.APT_VERTI_2.Enums;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;
using AT.Models.Devices;
using AT.Prototypes;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2
{
    public class Device
        : TcpDeviceBase
    {
        /// <summary>
        /// Backing fields for Hw and Sw, set only from bytes 4 and 5 of a decoded W frame.
        /// </summary>
        private byte _hw;
        private byte _sw;

        public Device(IDataSource dataSource, TimeSpan transactionTimeout)
            : base(dataSource, transactionTimeout, "APT-VERTI-2")
        {
        }

        public UInt32 Cid { get; private set; }

        public override byte Hw
        {
            get { return _hw; }
        }

        public UInt16 Lac { get; private set; }

        public sbyte Rssi { get; private set; }

        public UInt32 SerialNumber { get; private set; }

        public override byte Sw
        {
            get { return _sw; }
            set { }
        }

        public override Types Type
        {
            get { return Types.AptVerti2; }
        }

        public void Disconnect()
        {
            RunRequest(new Frame(new Protocols.APT_VERTI_2.Commands.Commands.Disconnect()));
        }

        public void ReadRegisters(params RegisterCodes[] registersToRead)
        {
            RunRequest(new Frame(new Protocols.APT_VERTI_2.Commands.Commands.ReadRegisters(registersToRead)));
        }

        public void SetServer(ServerNumbers serverNumber, string serverAddress)
        {
            RunRequest(new Frame(new Protocols.APT_VERTI_2.Commands.Commands.SetServer(serverNumber, serverAddress)));
        }

        public void UpdateFirmware(string jadUrl = null)
        {
            RunRequest(new Frame(new Protocols.APT_VERTI_2.Commands.Commands.UpdateFirmware(jadUrl)));
        }

        public void WriteRegisters(params Communication.Registers.IRegister[] registers)
        {
            RunRequest(new Frame(new Protocols.APT_VERTI_2.Commands.Commands.WriteRegisters(registers)));
        }

        protected override void DecodeWFrame(Protocols.St1.Frame frameSt1)
        {
            // The checks go from general to specific, so a null frame, a frame of another protocol
            // type, a non-W command and a missing payload each raise their own exception before
            // any byte is read.
            if (frameSt1 == null)
                throw new ArgumentNullException("frameSt1");
            if (frameSt1.ProtocolType != Protocols.St1.ProtocolTypes.AptVerti2)
                throw new ArgumentException("Invalid St1Frame protocol type.");
            var csd = frameSt1.CommandData as Protocols.St1.Commands.Requests.ProtCmdWframe;
            if (csd == null)
                throw new ArgumentException("St1Frame is not WFrame.");
            if (csd.Data == null)
                throw new ArgumentException("St1Frame doesn't contain any data.");
            // The payload must be exactly 23 bytes: 4 serial, 1 hardware, 1 software, 10 phone, 1
            // signal, 2 Lac and 4 Cid, read at offsets 0, 4, 5, 6, 16, 17 and 19.
            if (csd.Data.Length != 23)
                throw new ArgumentException("St1Frame data isn't long enough.");
            SerialNumber = csd.Data.ToUInt32(0, true);
            _hw = csd.Data[4];
            _sw = csd.Data[5];
            var phone = csd.Data.GetSubArray(6, 10);
            // Only digits survive, so a padded field holding "+12 34" becomes "1234".
            SimCardNumber = Regex.Replace(phone.ToString(0).Trim(), @"[^0-9]", "");
            DeviceNumber = SerialNumber.ToString();
            // The raw byte is reinterpreted as signed, so 0xC8 (200) reads as -56.
            Rssi = (sbyte) csd.Data[16];
            Lac = csd.Data.ToUInt16(17, true);
            Cid = csd.Data.ToUInt32(19, true);
        }

        protected override TransactionNet0St1 GetTransaction(FrameBase request, TimeSpan transactionTimeout)
        {
            // Only APT_VERTI_2 frames get the device-specific Transaction; any other frame falls
            // back to the base implementation.
            var aptRequest = request as Frame;
            if (aptRequest == null)
                return base.GetTransaction(request, transactionTimeout);
            return new Transactions.Transaction(aptRequest, transactionTimeout, DataSource);
        }

        #region Overrides of CommunicationDeviceBase

        protected override void OnNet0FrameReceived2(Protocols.Net0.Frame frame)
        {
        }

        protected override void ServeData(byte[] dataReceived)
        {
        }

        #endregion
    }
}
