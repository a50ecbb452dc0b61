using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_01.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_09;
using AT.Models.Devices.Models;
using AT.Models.Devices;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_02Z
{
    /// <summary>
    /// Sterownik MR-02Z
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
        public override Types Type => Types.AtWmbusMr02z;
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public AtWmbusMr02z Model
        {
            // The cast assumes base.Model holds an AtWmbusMr02z. Any other model throws
            // InvalidCastException here.
            get => (AtWmbusMr02z)base.Model;
            set => base.Model = value;
        }

        /// <summary>
        /// Overrides neither ManufacturerCode nor GetHeatMeter, so both come from the MR-01 device,
        /// unlike the other terminals here.
        /// </summary>
        public Device()
        {
            Model = AtWmbusMr02z.Default;
        }
    }
}
