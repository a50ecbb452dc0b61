using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_01.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_09;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Models.Devices.Models;
using AT.Models.Devices;
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_09Z
{
    /// <summary>
    /// Sterownik MR-09Z
    /// </summary>
    /// <seealso cref="AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_01.Device" />
    public class Device : AT_Wmbus_Mr_01.Device
    {
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public override Types Type => Types.AtWmbusMr09z;
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public AtWmbusMr09z Model
        {
            // The cast assumes base.Model holds an AtWmbusMr09z. Any other model set through the
            // base reference throws InvalidCastException here.
            get => (AtWmbusMr09z)base.Model;
            set => base.Model = value;
        }
        public Device()
        {
            Model = AtWmbusMr09z.Default;
        }

        public override string ManufacturerCode => "APA";


        protected override HeatMeterDevice GetHeatMeter()
        {
            // A new instance is created on each call. Type, code and 0x37 match the other
            // terminals; only the set differs, here {0x0E}, which no other shown model uses.
            return new HeatMeterDevice(Types.AtWmbusMr09, "APA", 0x37, new HashSet<byte> { 0x0E });
        }
    }
}
