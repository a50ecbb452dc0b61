/*
 * Wraps the library's APT_WMBUS_NA_1 terminal so that any exception while reading the meter's
 * fabrical number or the device date and time becomes null instead of aborting decoding.
 * TerminalHelper creates this subclass for Types.AptWmbusNa1.
 */
using AT.Communication.Devices.Wmbus;
using AT.Models.Parameters;
using AT.Platforms.Cryptography;
using AT.Prototypes;
using System;

namespace Apt.OmsFrame.Decoder.Devices.APT_WMBUS_NA_1
{
    public class Device : AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Device
    {
        public Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey) { }

        /// <summary>
        /// Catches every exception type, so a missing number or any other failure gives null.
        /// </summary>
        protected override Alphanumeric GetParameterMeterFabricalNumber()
        {
            try
            {
                return base.GetParameterMeterFabricalNumber();
            }
            catch { return null; }
        }

        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            try
            {
                return base.GetDeviceDateTime();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
