using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Reads;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Older monthly energy-consumption values (registers 0x71 to 0x7E), 16 per register. How
    /// many of them hold data is told by the record count of the first register.
    /// </summary>
    public class EnergyConsumptionX : WmbusRegisterDependent<decimal[]>
    {
        private readonly byte _registerCode;

        protected EnergyConsumption1 EnergyConsumption1 { get { return (EnergyConsumption1)Notifiers[0]; } }

        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { EnergyConsumption1 }; }
        }

        protected Data.EnergyConsumption1 EnergyConsumption1Value
        {
            get
            {
                EnergyConsumption1 energyConsumption1 = EnergyConsumption1;
                if (energyConsumption1.Value == null) throw new AtValueFromRegisterIsNeededException(energyConsumption1.Number);
                return energyConsumption1.Value;
            }
        }

        internal EnergyConsumptionX(byte registerCode, EnergyConsumption1 energyConsumption1) : base(energyConsumption1)
        {
            _registerCode = registerCode;
        }

        public override byte Length { get { return 16; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_VARIABLE_LENGTH; } }
        internal override VariableLengthTypes? VariableLengthType { get { return VariableLengthTypes.LVAR_BINARY_NUMBER_16_32; } }
        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        public override byte Number { get { return _registerCode; } }
        public override bool IsReadOnly { get { return true; } }
        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
        public override bool IsEnergyProfile { get { return true; } }

        /// <summary>
        /// Register 0x70 holds reads 0-11, so register 0x71 starts at read 12, 0x72 at 28.
        /// </summary>
        internal int FirstRead { get { return 12 + ((_registerCode - RegisterCodes.EnergyConsumption1 - 1) * Length); } }

        public override decimal[] OnDecode(Parameter parameter)
        {
            if (FirstRead < EnergyConsumption1Value.Count)
            {
                var data = (byte[])parameter.DataValue;
                return EnergyConsumption1.DecodeValues(data, 0, Length, FirstRead, EnergyConsumption1Value.Count);
            }
            return new decimal[0];
        }

        /// <summary>
        /// This register's monthly values as reads, dated like those of the first register. Null
        /// until the register is read.
        /// </summary>
        public ReadData[] GetReads(DateTime readDate, bool isSureReading)
        {
            return Value == null ? null : EnergyConsumption1.ToReads(readDate, isSureReading, Value, FirstRead);
        }

        protected override byte[] OnEncode(decimal[] value)
        {
            throw new NotSupportedException();
        }
    }
}
