/*
 * Variant of the AT_Wmbus_Mr_01 device that reports its own Type and defaults Model to
 * AT_Wmbus_Mr_06ZC. ManufacturerCode returns a fixed string without asking the heat meter.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Models.Devices.Models;
using AT.Models.Devices;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_06Z
{
    public class Device : AT_Wmbus_Mr_01.Device
    {
        public override Types Type
        {
            get
            {
                return Types.AtWmbusMr06z;
            }
        }

        public new AT.Models.Devices.Models.AtWmbusMr06z Model { get { return (AtWmbusMr06z)((DeviceBase)this).Model; } set { ((DeviceBase)this).Model = value; } }

        public Device()
        {
            this.Model = AtWmbusMr06z.AT_Wmbus_Mr_06ZC;
        }

        public override string ManufacturerCode
        {
            get
            {
                return "APA";
            }
        }

        /// <summary>
        /// Keeps Types.AtWmbusMr09 but replaces the byte set with 18 alone. These are the same
        /// arguments the AT_Wmbus_Mr_07Z factory passes.
        /// </summary>
        protected override HeatMeterDevice GetHeatMeter()
        {
            return new HeatMeters.HeatMeterDevice(Types.AtWmbusMr09, "APA", 55, new HashSet<byte>() { 18});
        }
    }
}
