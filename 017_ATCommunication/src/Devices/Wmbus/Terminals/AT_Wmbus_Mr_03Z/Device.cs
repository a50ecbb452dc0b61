using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Models.Devices.Models;
using AT.Models.Devices;
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_03Z
{
    /// <summary>
    /// Sterownik MR-03Z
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
        public override Types Type => Types.AtWmbusMr03z;
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public AtWmbusMr03z Model
        {
            // The cast assumes ((DeviceBase)this).Model holds an AtWmbusMr03z. Any other model throws
            // InvalidCastException here.
            get => (AtWmbusMr03z)((DeviceBase)this).Model;
            set => ((DeviceBase)this).Model = value;
        }
        public Device()
        {
            Model = AtWmbusMr03z.Default;
        }

        public override string ManufacturerCode => "APA";


        protected override HeatMeterDevice GetHeatMeter()
        {
            // A new instance is created on each call. The set {0x14} is the same as MR-10's, with
            // the same type, code and 0x37.
            return new HeatMeterDevice(Types.AtWmbusMr09, "APA", 0x37, new HashSet<byte> { 0x14 });
        }
    }
}
