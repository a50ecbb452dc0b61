using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Enums;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Registers sent in the APA section of the asynchronous frame (register 0x24): up to 16 register numbers.
    /// </summary>
    public class Apa : FrameConfiguration
    {
        private readonly SoftwareType _softwareType;

        public override bool IsEnergyProfile { get { return true; } }

        internal Apa(SoftwareType softwareType)
        {
            _softwareType = softwareType;
        }

        /// <summary>
        /// Every register number this terminal defines in RegisterCodes may be listed.
        /// </summary>
        public override ICollection<byte> AvailableRegistersNumbers { get { return Mbus.RegisterNumbers; } }

        /// <summary>
        /// Unused slots of the list hold 0x2F, a code no register has.
        /// </summary>
        public override byte NoRegisterValue { get { return 0x2F; } }

        public override byte Length { get { return 16; } }
        public override byte Number { get { return RegisterCodes.Apa; } }
        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
    }
}
