/*
 * Specializes the inherited AT_Wmbus_Mr_01 device for WMBUS_MR08Z, fixing its model, manufacturer
 * code and the heat meter it creates.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_Mr_08Z
{
    using System.Collections.Generic;

    using AT.Communication.Devices.Wmbus.Terminals.HeatMeters;
    using AT.Models.Devices;
    using AT.Models.Devices.Models;

    public class Device : AT_Wmbus_Mr_01.Device
    {
        public override Types Type => Types.WMBUS_MR08Z;

        /// <summary>
        /// Typed view over the base model; the getter casts, so a non-AtWmbusMr08z value stored
        /// through the base throws InvalidCastException.
        /// </summary>
        public new AtWmbusMr08z Model
        {
            get => (AtWmbusMr08z)base.Model;
            set => base.Model = value;
        }

        public Device()
        {
            this.Model = AtWmbusMr08z.WMBUS_MR08Z;
        }

        public override string ManufacturerCode => "APA";

        protected override HeatMeterDevice GetHeatMeter()
        {
            // A one-element set holding 0x12, passed to the heat meter constructor.
            var names = new HashSet<byte>
                            {
                                0x12
                            };
            return new HeatMeterDevice(Types.WMBUS_MDHW, "APA", 0x37, names);
        }
    }
}
