/*
 * Variant of the AT_Wmbus_Mr_01 device with its own Type and the AT_Wmbus_Mr_04ZC default Model.
 * It answers ManufacturerCode with a fixed string instead of forwarding it.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Communication.Registers;
using AT.Models.Devices.Models;
using AT.Models.Devices;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_04Z
{
    public class Device : AT_Wmbus_Mr_01.Device
    {
        public override Types Type
        {
            get
            {
                return Types.AT_Wmbus_Mr_04Z;
            }
        }


        public new AtWmbusMr04z Model { get { return (AtWmbusMr04z)base.Model; } set { base.Model = value; } }

        public Device()
        {
            this.Model = AtWmbusMr04z.AT_Wmbus_Mr_04ZC;
        }

        public override string ManufacturerCode
        {
            get
            {
                return "APA";
            }
        }

        /// <summary>
        /// Builds the meter with Types.Device and a two-element byte set, 17 and 18, where the base
        /// factory uses Types.AtWmbusMr09 and 17 alone.
        /// </summary>
        protected override HeatMeterDevice GetHeatMeter()
        {
            return new HeatMeters.HeatMeterDevice(Types.Device, "APA", 55, new HashSet<byte>() { 17, 18 });
        }
    }
}
