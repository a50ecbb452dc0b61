using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_08Z
{
    /// <summary>
    /// Heat meter terminal variant with manufacturer code APA.
    /// </summary>
    public class Device : AT_Wmbus_Mr_01.Device
    {
        /// <summary>Gets the type (name) of the device.</summary>
        public override Types Type
        {
            get { return Types.AtWmbusMr08z; }
        }

        /// <summary>Gets or sets the specific model type of the device.</summary>
        public new AtWmbusMr08z Model
        {
            get { return (AtWmbusMr08z)((DeviceBase)this).Model; }
            set { ((DeviceBase)this).Model = value; }
        }

        /// <summary>
        ///   <para>Constructor without Cryptographic support.</para>
        /// </summary>
        public Device()
        {
            // Runs after the base constructor, so it replaces whatever model the base set.
            this.Model = AtWmbusMr08z.AtWmbusMr08z;
        }

        /// <summary>
        ///   <para>Mbus ManufacturerCode.</para>
        /// </summary>
        public override string ManufacturerCode
        {
            get { return "APA"; }
        }

        protected override HeatMeterDevice GetHeatMeter()
        {
            // Builds a new instance on each call. Its manufacturer code matches ManufacturerCode.
            return new HeatMeterDevice(Types.AtHwaWmbusM0, "APA", 0x37 /*55*/, new HashSet<byte> { 0x12 /*18*/ });
        }
    }
}
