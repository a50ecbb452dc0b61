namespace AT.Communication.Devices.Tcp.AT_K_GSMRS232
{
    using System;
    using System.Text.RegularExpressions;
    using AT.Communication.Protocols.St1;
    using AT.Communication.Protocols.St1.Commands.Requests;
    using Apt.Utils.Conversion;
    using AT.Prototypes;

    /// <summary>
    /// Defines device based on TCP.
    /// </summary>
    public class Device : AT_K_ETHRS232.Device
    {
        /// <summary>
        /// This is separate from the base class field, which is private. The DecodeWFrame override
        /// below writes only this field, so Hw must read it.
        /// </summary>
        byte _hw;
        /// <summary>
        /// Gets the device HW version.
        /// </summary>
        public override byte Hw
        {
            get { return this._hw;}
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        /// <param name="dataSource">Data source.</param>
        /// <param name="transactionTimeout">Transaction timeout.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when dataSource is null.</exception>
        public Device(IDataSource dataSource, TimeSpan transactionTimeout)
            : base(dataSource, transactionTimeout, "AT_K_GSMRS232")
        {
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

            // Accepts only Gprs2Uart W frames. A Tcp2Uart frame is rejected here even though the
            // base class would take it.
            if (frameSt1.ProtocolType != ProtocolTypes.Gprs2Uart)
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

            if (data.Data.Length < 3)
            {
                throw new ArgumentException("St1Frame data isn't long enough.");
            }

            // Same layout as the base device: byte 0 is hardware, byte 1 is software, and bytes 2
            // onward hold the SIM number text.
            this._hw = data.Data[0];
            this.Sw = data.Data[1];
            // Only digits are kept, so " +48 600-100 " becomes "48600100".
            this.SimCardNumber = Regex.Replace(data.Data.ToString(2).Trim(), "[^0-9]", "");
            // The SIM digits serve as the device number.
            this.DeviceNumber = this.SimCardNumber;
        }
    }
}
