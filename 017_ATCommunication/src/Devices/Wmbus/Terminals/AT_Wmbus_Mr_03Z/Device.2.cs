/*
 * Variant of the AT_Wmbus_Mr_01 device that reports its own Type and starts with Model
 * AT_Wmbus_Mr_03ZC. Its ManufacturerCode returns a fixed string without consulting the heat meter.
 */
using System;
using System.Collections.Generic;
using AT.Models.Communication;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Models.Devices.Models;
using AT.Models.Devices;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_03Z
{
    public class Device : AT_Wmbus_Mr_01.Device
    {
        public override Types Type
        {
            get
            {
                return Types.AT_Wmbus_Mr_03Z;
            }
        }

        public new AtWmbusMr03z Model { get { return (AtWmbusMr03z)base.Model; } set { base.Model = value; } }

        public Device()
        {
            this.Model = AtWmbusMr03z.AT_Wmbus_Mr_03ZC;
        }

        public override string ManufacturerCode
        {
            get
            {
                return "APA";
            }
        }

        /// <summary>
        /// Passes Types.Device rather than Types.AtWmbusMr09 and a byte set holding only 20, so the
        /// meter differs from the base one in both arguments.
        /// </summary>
        protected override HeatMeterDevice GetHeatMeter()
        {
            return new HeatMeters.HeatMeterDevice(Types.Device, "APA", 55, new HashSet<byte>() { 20 });

        }
    }
}
