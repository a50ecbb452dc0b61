using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Models.Devices.Models;
using AT.Models.Devices;
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_04Z
{
    /// <summary>
    /// Sterownik MR-04Z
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
        public override Types Type => Types.AtWmbusMr04z;
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public AtWmbusMr04z Model
        {
            // The cast assumes ((DeviceBase)this).Model holds an AtWmbusMr04z. Any other model throws
            // InvalidCastException here.
            get => (AtWmbusMr04z)((DeviceBase)this).Model;
            set => ((DeviceBase)this).Model = value;
        }
        public Device()
        {
            Model = AtWmbusMr04z.Default;
        }

        public override string ManufacturerCode => "APA";


        protected override HeatMeterDevice GetHeatMeter()
        {
            // The set holds two values, 0x11 and 0x12. A new instance is created on each call,
            // with the same type, code and 0x37 as the others.
            return new HeatMeterDevice(Types.AtWmbusMr09, "APA", 0x37, new HashSet<byte> { 0x11, 0x12 });
        }
    }
}
