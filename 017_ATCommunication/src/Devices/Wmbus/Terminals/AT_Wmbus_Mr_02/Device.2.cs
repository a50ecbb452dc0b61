/*
 * Variant of the AT_Wmbus_Mr_01 device with its own Type and Model that also replaces the heat
 * meter factory. The meter gets the same constant arguments, except that its byte set holds 15
 * instead of 17. ManufacturerCode is answered with a fixed string rather than by the heat meter.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Communication.Registers;
using AT.Communication.Reads;
using AT.Events;
using AT.Models.Devices.Models;
using AT.Models.Devices;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_02
{
    public class Device : AT_Wmbus_Mr_01.Device
    {
        public override AT.Models.Devices.Types Type
        {
            get
            {
                return AT.Models.Devices.Types.AtWmbusMr02;
            }
        }

        public new AtWmbusMr02 Model { get { return (AtWmbusMr02)((DeviceBase)this).Model; } set { ((DeviceBase)this).Model = value; } }

        public Device()
        {
            this.Model = AtWmbusMr02.AT_Wmbus_Mr_02;
        }

        public override string ManufacturerCode
        {
            get
            {
                return "APA";
            }
        }

        protected override HeatMeterDevice GetHeatMeter()
        {
            return new HeatMeters.HeatMeterDevice(Types.AtWmbusMr09, "APA", 55, new HashSet<byte>() { 15});
        }
    }
}
