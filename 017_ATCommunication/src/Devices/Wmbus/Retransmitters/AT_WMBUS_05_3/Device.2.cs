/*
 * Variant of the AT-WMBUS-05-1 retransmitter that changes only Model and Type. The RA field, Rssi,
 * Afc and manufacturer code come unchanged from the base class.
 */
using System;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Shell;
using AT.Conversion;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Communication.Devices.Wmbus.Retransmitters.AT_WMBUS_05_1;

namespace AT.Communication.Devices.Wmbus.Retransmitters.AT_WMBUS_05_3
{
    public class Device : AT_WMBUS_05_1.Device
    {
        public new AtWmbus053 Model
        {
            get { return AtWmbus053.Wmbus053; }
        }

        public override Types Type
        {
            get { return Types.AtWmbus053; }
        }

        public Device(ushort raField): base(raField)
        {

        }

        /// <summary>
        /// Passes every value to the base constructor; nothing is stored here.
        /// </summary>
        public Device(ushort raField, sbyte? rssi, byte? afc): base(raField, rssi, afc)
        {

        }
    }
}
