/*
 * Extends the AT_Wmbus_02 converter with the SaveReadT2 commands, which send a wM-Bus frame to
 * terminal devices across an Sw range with an encryption mode and a sendNke flag. Whether a
 * response is required is read from the frame's C field, not passed by the caller. A confirmation
 * hook turns listening on for the combined save-read-and-listen command. The class also reports
 * AES support and a longer supported device list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.BT1.Commands;
using AT.Communication.Protocols.BT1.Commands.Requests;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02_1
{

    public class Device : AT_Wmbus_02.Device
    {

        /// <summary>
        /// Always returns AtWmbus021.Basic and has no setter, while the base Model still stores
        /// AtWmbus02.Basic.
        /// </summary>
        public new AtWmbus021 Model
        {
            get
            {
                return AtWmbus021.Basic;
            }
        }

        public Device(CryptoEngineBase cryptoEngine,IDataSource dataSource, TimeSpan timeout)
        : base(cryptoEngine, dataSource, timeout)
        {
        }

        public override Types Type
        {
            get
            {
                return Types.AtWmbus021;
            }
        }


        /// <summary>
        /// The common sender for the public overloads; like the register commands, it uses Timeout
        /// rather than ConverterCommandTimeout.
        /// </summary>
        protected void SaveReadT2(bool isResponseRequired, byte swFrom, byte swTo, EncryptionModes encryptionMode, bool sendNke, Frame wmbusFrame)
        {
            RunRequest(new PsionCmdSaveReadRegT2(isResponseRequired, swFrom, swTo, encryptionMode, sendNke, wmbusFrame), Timeout);
        }

        public override void SaveReadT2(byte swFrom, byte swTo, EncryptionModes encryptionMode, bool sendNke, Frame wmbusFrame)
        {
            // Taken from the wM-Bus frame's own header, so the same frame always yields the same
            // flag.
            var isResponseRequired = wmbusFrame.Header.CField.IsResponseRequired();
            SaveReadT2(isResponseRequired, swFrom, swTo, encryptionMode, sendNke, wmbusFrame);
        }

        public override void SaveReadT2(byte swFrom, byte swTo, EncryptionModes encryptionMode, Frame wmbusFrame)
        {
            // Sets sendNke to false by default.
            SaveReadT2(swFrom, swTo, encryptionMode, false, wmbusFrame);
        }

        /// <summary>
        /// Can be called only from this class and derived classes. A successful confirmation of
        /// this command starts listening through OnBeforeConfirmationCompleted.
        /// </summary>
        protected void SaveReadT2AndListenWmbus(byte swFrom, byte swTo, EncryptionModes encryptionMode, bool sendNke, Frame wmbusFrame)
        {
            var isResponseRequired = wmbusFrame.Header.CField.IsResponseRequired();
            RunRequest(new PsionCmdSaveReadRegT2AndListenWmbus(isResponseRequired, swFrom, swTo, encryptionMode, sendNke, wmbusFrame), Timeout);
        }

        public override void SaveReadT2(TerminalDeviceBase device, bool sendNke, Frame wmbusFrame)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            // Aes128 and None are accepted; any other security type throws.
            if (device.ConfigurationSecurity != TypeOfConfigurationSecurity.Aes128)
            {
                if (device.ConfigurationSecurity != TypeOfConfigurationSecurity.None)
                {
                    throw new NotSupportedException(String.Format("Configuration security {0} is not supported", device.ConfigurationSecurity));
                }
            }
            var minMaxSw = device.SupportedSw.FindMinAndMax();
            // Uses the device's own EncryptionMode and the smallest and largest of its SupportedSw
            // values.
            SaveReadT2(minMaxSw.Min, minMaxSw.Max, device.EncryptionMode, sendNke, wmbusFrame);
        }

        public override void SaveReadT2(TerminalDeviceBase device, Frame wmbusFrame)
        {
            SaveReadT2(device, false, wmbusFrame);
        }

        protected override void OnBeforeConfirmationCompleted(AT_Wmbus_02.ConfirmationCompletedArgs<AT.Communication.Protocols.BT1.Frame> args)
        {
            if (args.CompletedSuccesful && (args.Request != null && args.Request.CommandField != null))
            {
                switch (args.Request.CommandField.CommandCode)
                {
                    // Returns early so that the base default branch, which stops the reader for
                    // codes it does not list, is not reached. All other cases fall through to the
                    // base rules.
                    case CommandCode.PsionCmdSaveReadRegT2AndListenWmbus:
                        IsListening = true;
                        return;
                }
            }
            base.OnBeforeConfirmationCompleted(args);
        }

        /// <summary>
        /// Nine types, more than the base list; a new list is built on each call.
        /// </summary>
        public override List<Types> GetSupportedDevices()
        {
            return new List<Types> { Types.MasterAt_03, Types.MasterAt_06, Types.MasterAt_09, Types.MasterAt_13, Types.SlaveAt_06, Types.SlaveAt_09, Types.SlaveAt_13, Types.SlaveAt_05,
                Types.NZR23D_05

            };
        }

        public override bool IsAesSupported
        {
            get
            {
                return true;
            }
        }

    }
}
