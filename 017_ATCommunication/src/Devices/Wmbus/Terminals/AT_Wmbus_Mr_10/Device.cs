using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_01.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_09;
using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Models.Devices.Models;
using AT.Models.Devices;
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_10
{
    /// <summary>
    /// Sterownik MR-10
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
        public override Types Type => Types.AtWmbusMr10;
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public AtWmbusMr10 Model
        {
            // The cast assumes base.Model holds an AtWmbusMr10. Any other model set through the
            // base reference throws InvalidCastException here.
            get => (AtWmbusMr10)base.Model;
            set => base.Model = value;
        }
        public Device()
        {
            Model = AtWmbusMr10.Default;
        }

        public override string ManufacturerCode => "APA";


        protected override HeatMeterDevice GetHeatMeter()
        {
            // A new HeatMeterDevice is created on each call. The type AtWmbusMr09, code APA and
            // 0x37 are shared by these terminals; here the set is {0x14}, the same as MR-03Z.
            return new HeatMeterDevice(Types.AtWmbusMr09, "APA", 0x37, new HashSet<byte> { 0x14 });
        }
    }
}
