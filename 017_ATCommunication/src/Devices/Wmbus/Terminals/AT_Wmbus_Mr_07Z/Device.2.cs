/*
 * Variant of the AT_Wmbus_Mr_01 device with its own Type and the AT_Wmbus_Mr_07ZC default Model.
 * It returns a fixed ManufacturerCode string instead of the heat meter's.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Communication.Registers;
using AT.Models.Devices.Models;
using AT.Models.Devices;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_07Z
{
    public class Device : AT_Wmbus_Mr_01.Device
    {
        public override Types Type
        {
            get
            {
                return Types.AtWmbusMr07z;
            }
        }

        public new AtWmbusMr07z Model { get { return (AtWmbusMr07z)((DeviceBase)this).Model; } set { ((DeviceBase)this).Model = value; } }

        public Device()
        {
            this.Model = AtWmbusMr07z.AT_Wmbus_Mr_07ZC;
        }

        public override string ManufacturerCode
        {
            get
            {
                return "APA";
            }
        }

        /// <summary>
        /// Same arguments as the base factory, except that the byte set holds 18 instead of 17;
        /// this matches the AT_Wmbus_Mr_06Z factory.
        /// </summary>
        protected override HeatMeterDevice GetHeatMeter()
        {
            return new HeatMeters.HeatMeterDevice(Types.AtWmbusMr09, "APA", 55, new HashSet<byte>() { 18 });
        }
    }
}
