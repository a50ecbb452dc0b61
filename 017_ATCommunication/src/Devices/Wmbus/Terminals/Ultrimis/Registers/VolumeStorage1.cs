/*
 * Ultrimis register for the VolumeStorage1 code, adding nothing to the shared base.
 */
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Models.Devices;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.Ultrimis.Registers
{
    class VolumeStorage1 : Register<decimal>
    {
        public VolumeStorage1()
            : base(RegisterCodes.VolumeStorage1)
        { }
    }
}
