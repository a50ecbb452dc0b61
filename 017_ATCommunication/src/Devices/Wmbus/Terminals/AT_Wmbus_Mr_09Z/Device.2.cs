/*
 * Variant of the AT_Wmbus_Mr_01 device with its own Type, the AT_Wmbus_Mr_09ZC default Model and a
 * fixed ManufacturerCode string that does not come from the heat meter.
 */
using System;
using System.Collections.Generic;
using AT.Models.Devices.Models;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Models.Devices;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_09Z
{
    public class Device : AT_Wmbus_Mr_01.Device
    {
        public override Types Type
        {
            get
            {
                return Types.AtWmbusMr09z;
            }
        }
        public new AtWmbusMr09z Model { get { return (AtWmbusMr09z)((DeviceBase)this).Model; } set { ((DeviceBase)this).Model = value; } }

        public Device()
        {
            this.Model = AtWmbusMr09z.AT_Wmbus_Mr_09ZC;
        }

        public override string ManufacturerCode
        {
            get
            {
                return "APA";
            }
        }

        /// <summary>
        /// Keeps Types.AtWmbusMr09 and the other constants of the base factory, but the byte set
        /// holds 14.
        /// </summary>
        protected override HeatMeterDevice GetHeatMeter()
        {
            return new HeatMeters.HeatMeterDevice(Types.AtWmbusMr09, "APA",  55, new HashSet<byte>() { 14 });
        }
    }
}
