using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_01.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_09;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Models.Devices.Models;
using AT.Models.Devices;
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_02
{
    /// <summary>
    /// Sterownik MR-02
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
        public override Types Type => Types.AtWmbusMr02;
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public AtWmbusMr02 Model
        {
            // The cast assumes base.Model holds an AtWmbusMr02. Any other model set through the
            // base reference throws InvalidCastException here.
            get => (AtWmbusMr02)base.Model;
            set => base.Model = value;
        }

        public Device()
        {
            Model = AtWmbusMr02.Default;
        }


        public override string ManufacturerCode => "APA";


        protected override HeatMeterDevice GetHeatMeter()
        {
            // A new instance is created on each call. The set {0x0F} is used by no other shown
            // model; type, code and 0x37 match the rest.
            return new HeatMeterDevice(Types.AtWmbusMr09, "APA", 0x37, new HashSet<byte> { 0x0F });
        }
    }
}
