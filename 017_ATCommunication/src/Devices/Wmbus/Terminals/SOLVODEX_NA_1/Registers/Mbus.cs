using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Enums;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Registers sent as M-Bus records in the asynchronous frame (register 0x23): up to 16 register numbers.
    /// </summary>
    public class Mbus : FrameConfiguration
    {
        private readonly SoftwareType _softwareType;

        internal static readonly ICollection<byte> RegisterNumbers = typeof(RegisterCodes)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.IsLiteral && f.FieldType == typeof(byte))
            .Select(f => (byte)f.GetRawConstantValue())
            .Distinct()
            .ToArray();

        internal Mbus(SoftwareType softwareType)
        {
            _softwareType = softwareType;
        }

        /// <summary>
        /// Every register number this terminal defines in RegisterCodes may be listed.
        /// </summary>
        public override ICollection<byte> AvailableRegistersNumbers { get { return RegisterNumbers; } }

        /// <summary>
        /// Unused slots of the list hold 0x2F, a code no register has.
        /// </summary>
        public override byte NoRegisterValue { get { return 0x2F; } }

        public override byte Length { get { return 16; } }
        public override byte Number { get { return RegisterCodes.Mbus; } }
        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
    }
}
