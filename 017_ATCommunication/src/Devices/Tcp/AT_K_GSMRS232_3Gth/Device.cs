namespace AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth
{
    using System;
    using System.Text.RegularExpressions;
    using AT.Communication.Protocols.St1;
    using AT.Communication.Protocols.St1.Commands.Requests;
    using Apt.Utils.Conversion;
    using AT.Models.Devices;
    using AT.Prototypes;

    /// <summary>
    /// Defines device based on TCP.
    /// </summary>
    public class Device : DeviceBase.DeviceBase<RegistersCollection>
    {
        /// <summary>
        /// Set only by DecodeWFrame. It stays 0 until then.
        /// </summary>
        byte _hw;
        /// <summary>
        /// Gets the serial number.
        /// </summary>
        public ushort SerialNumber { get; set; }

        /// <summary>
        /// Gets the RSSI.
        /// </summary>
        public sbyte Rssi { get; set; }

        /// <summary>
        /// Gets the area code.
        /// </summary>
        public ushort Lac { get; set; }

        /// <summary>
        /// Gets the cell identifier.
        /// </summary>
        public uint Cid { get; set; }

        /// <summary>
        /// Gets the device Type.
        /// </summary>
        public override AT.Models.Devices.Types Type
        {
            get { return Types.AtKGsmRs2323Gth; }
        }

        /// <summary>
        /// Gets the device HW version.
        /// </summary>
        public override byte Hw
        {
            get { return this._hw; }
        }
        /// <summary>
        /// Gets or sets the device SW version.
        /// </summary>
        public override byte Sw
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        /// <param name="dataSource">Data source.</param>
        /// <param name="transactionTimeout">Transaction timeout.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when dataSource is null.</exception>
        public Device(IDataSource dataSource, TimeSpan transactionTimeout)
            : base(dataSource, transactionTimeout)
        {
        }

        /// <summary>
        /// Called when net0 frame has been received.
        /// </summary>
        /// <param name="frame">The frame.</param>
        protected override void OnNet0FrameReceived2(Protocols.Net0.Frame frame)
        {
        }

        /// <summary>
        /// Serves the data.
        /// </summary>
        /// <param name="dataReceived">The data received.</param>
        /// <exception cref="System.NotSupportedException">Always thrown.</exception>
        protected override void ServeData(byte[] dataReceived)
        {
            // Always throws, so any caller passing raw data here gets NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Decodes the WFrame.
        /// </summary>
        /// <param name="frameSt1">The St1 frame.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when frameSt1 is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Invalid frame type.
        /// St1Frame is not WFrame or
        /// St1Frame doesn't contain any data or
        /// St1Frame data isn't long enough.
        /// </exception>
        protected override void DecodeWFrame(Protocols.St1.Frame frameSt1)
        {
            if (frameSt1 == null)
            {
                throw new ArgumentNullException("frameSt1");
            }

            if (frameSt1.ProtocolType != ProtocolTypes.Gprs2Uart3G)
            {
                throw new ArgumentException("Invalid St1Frame protocol type.");
            }

            var data = frameSt1.CommandData as ProtCmdWframe;
            if (data == null)
            {
                throw new ArgumentException("St1Frame is not WFrame.");
            }

            if (data.Data == null)
            {
                throw new ArgumentException("St1Frame doesn't contain any data.");
            }

            // Fixed layout: bytes 0–1 serial, 2 hardware, 3 software, 4–13 SIM text, 14 RSSI,
            // 15–16 LAC, 17–20 CID. The last field ends at 17 + 4 = 21 bytes.
            if (data.Data.Length < 21)
            {
                throw new ArgumentException("St1Frame data isn't long enough.");
            }

            this.SerialNumber = data.Data.ToUInt16(0, true);
            this._hw = data.Data[2];
            this.Sw = data.Data[3];
            // Only the 10 SIM bytes are cut out before conversion, so the text cannot run into the
            // RSSI byte at index 14.
            var text = data.Data.GetSubArray(4, 10).ToString(0).Trim();
            this.SimCardNumber = Regex.Replace(text, "[^0-9]", "");
            // Unlike the other devices, the device number is the serial formatted as decimal, e.g.
            // 513 becomes "513".
            this.DeviceNumber = this.SerialNumber.ToString();
            // The byte is reinterpreted as signed, so 0xC8 (200) becomes -56.
            this.Rssi = (sbyte)data.Data[14];
            // LAC and CID are read with the same flag as the serial at offset 0, so all multi-byte
            // fields share one byte order.
            this.Lac = data.Data.ToUInt16(15, true);
            this.Cid = data.Data.ToUInt32(17, true);
        }

        /// <summary>
        /// Gets the device registers.
        /// </summary>
        /// <returns>The registers.</returns>
        protected override RegistersCollection GetRegisters()
        {
            // Returns a new, separate collection on every call.
            return new RegistersCollection();
        }
    }
}
