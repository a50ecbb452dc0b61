/*
 * Variant of the AT_Wmbus_Mr_01 device with its own Type, the AT_Wmbus_Mr_05ZC default Model and a
 * fixed ManufacturerCode string that bypasses the heat meter.
 */
using System;
using System.Collections.Generic;
using AT.Models.Devices.Models;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Models.Devices;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_05Z
{
    public class Device : AT_Wmbus_Mr_01.Device
    {
        public override Types Type
        {
            get
            {
                return Types.AT_Wmbus_Mr_05Z;
            }
        }
        public new AtWmbusMr05z Model { get { return (AtWmbusMr05z)base.Model; } set { base.Model = value; } }

        public Device()
        {
            this.Model = AtWmbusMr05z.AT_Wmbus_Mr_05ZC;
        }

        public override string ManufacturerCode
        {
            get
            {
                return "APA";
            }
        }

        /// <summary>
        /// Uses Types.Device and the byte set 13 and 18; the remaining constructor arguments match
        /// the base factory.
        /// </summary>
        protected override HeatMeterDevice GetHeatMeter()
        {
            return new HeatMeters.HeatMeterDevice(Types.Device, "APA", 55, new HashSet<byte>() { 13, 18});
        }
    }
}
