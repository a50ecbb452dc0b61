/*
 * Variant of the AT_Wmbus_Mr_01 device with its own Type and the AT_Wmbus_Mr_10C default Model.
 * Its ManufacturerCode is a fixed string instead of the heat meter's value.
 */
using System;
using System.Collections.Generic;
using AT.Models.Devices.Models;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Models.Devices;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_10
{
    public class Device : AT_Wmbus_Mr_01.Device
    {
        public override Types Type
        {
            get
            {
                return Types.AtWmbusMr10;
            }
        }
        public new AtWmbusMr10 Model { get { return (AtWmbusMr10)((DeviceBase)this).Model; } set { ((DeviceBase)this).Model = value; } }

        public Device()
        {
            this.Model = AtWmbusMr10.AT_Wmbus_Mr_10C;
        }

        public override string ManufacturerCode
        {
            get
            {
                return "APA";
            }
        }

        /// <summary>
        /// Byte set holding 20 with Types.AtWmbusMr09. The AT_Wmbus_Mr_03Z factory uses the same
        /// byte set but passes Types.Device.
        /// </summary>
        protected override HeatMeterDevice GetHeatMeter()
        {
            return new HeatMeters.HeatMeterDevice(Types.AtWmbusMr09, "APA", 55, new HashSet<byte>() { 20 });
        }
    }
}
