/*
 * Drives the USB variant of the converter: the same commands as AT_Wmbus_02_1, but at 115200 baud
 * and with AFC offsets passed through unscaled in both directions. The SetAfcOffset override and
 * the completion hook skip the 1.7 factor that the base applies.
 */
using System;
using System.Linq;
using AT.Communication.Protocols.BT1;
using AT.Communication.Protocols.BT1.Commands;
using AT.Communication.Protocols.BT1.Commands.Requests;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Prototypes;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_Usb_01
{
    public class Device : AT_Wmbus_02_1.Device
    {
        /// <summary>
        /// Hides the base static settings, so the baud rate obtained (115200 here, 9600 in
        /// AT_Wmbus_02) depends on which class the call names.
        /// </summary>
        public static SerialPortSettings SerialPortSettings
        {
            get
            {
                return new SerialPortSettings { BaudRate = 115200, DataBits = 8, Parity = false, StopBits = StopBits.None };
            }
        }


        public new AtWmbusUsb01 Model
        {
            get
            {
                return AtWmbusUsb01.Basic;
            }
        }

        public AtWmbusUsb01[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbusUsb01>.GetAvailableValues().ToArray();
        }

        public Device(CryptoEngineBase cryptoEngine, IDataSource dataSource, TimeSpan timeout)
        : base(cryptoEngine, dataSource, timeout)
        {
        }

        public override Types Type
        {
            get
            {
                return Types.AtWmbusUsb01;
            }
        }

        /// <summary>
        /// Sends the value as given, so 10 stays 10 instead of the base's 10 × 1.7 = 17.
        /// </summary>
        public override void SetAfcOffset(decimal afc)
        {
            RunRequest(new PsionCmdSetAfcOffset(afc), ConverterCommandTimeout);
        }

        protected override void OnBeforeTrasactionCompleted(AT_Wmbus_02.TransactionCompletedArgs args)
        {
            // the AFC offset is kept as reported, without the base conversion
            if (args.CompletedSuccesful && (args.Request != null && args.Request.CommandField != null))
            {
                // Every other code gets the base handling, including break-all cancellation and
                // listen start.
                switch (args.Request.CommandField.CommandCode)
                {
                    case CommandCode.PsionCmdGetAfcOffset:
                        break;
                    default:
                        base.OnBeforeTrasactionCompleted(args);
                        break;
                }
            }
        }
    }
}
