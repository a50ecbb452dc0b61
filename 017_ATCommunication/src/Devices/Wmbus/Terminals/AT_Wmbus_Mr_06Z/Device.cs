using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_01.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_09;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Models.Devices.Models;
using AT.Models.Devices;
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_06Z
{
    /// <summary>
    /// Sterownik MR-06Z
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
        public override Types Type => Types.AtWmbusMr06z;
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public AtWmbusMr06z Model
        {
            // The cast assumes base.Model holds an AtWmbusMr06z. Any other model set through the
            // base reference throws InvalidCastException here.
            get => (AtWmbusMr06z)base.Model;
            set => base.Model = value;
        }

        public Device()
        {
            Model = AtWmbusMr06z.Default;
        }

        public override string ManufacturerCode => "APA";


        protected override HeatMeterDevice GetHeatMeter()
        {
            // A new instance is created on each call. The set {0x12} is identical to MR-07Z's, and
            // 0x12 also appears in MR-04Z and MR-05Z.
            return new HeatMeterDevice(Types.AtWmbusMr09, "APA", 0x37, new HashSet<byte> { 0x12 });
        }
    }
}
