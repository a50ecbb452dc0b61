/*
 * Decodes the later 16-byte blocks of the monthly consumption history that EnergyConsumption1
 * (register 112) starts. Each instance serves one register number and cannot decode until
 * EnergyConsumption1 holds a value, from which it takes the record count, the reference month and
 * the sure-reading flag. The bytes go to EnergyConsumption1.Decode together with the read number
 * at which this block begins.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Reads;
using AT.Communication.Registers;
using System;
using System.Linq;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class EnergyConsumptionX : WmbusRegisterDependent<ReadData[]>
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
                // Throws rather than decoding against missing data, so the head register must be
                // decoded before any later block.
                if (energyConsumption1.Value == null) throw new AtValueFromRegisterIsNeededException(energyConsumption1.Number);

                return energyConsumption1.Value;
            }
        }

        internal EnergyConsumptionX(byte registerCode, EnergyConsumption1 energyConsumption1) : base(energyConsumption1)
        {
            _registerCode = registerCode;
        }

        public override byte Length
        {
            get { return 16; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_VARIABLE_LENGTH; }
        }

        internal override VariableLengthTypes? VariableLengthType
        {
            get { return VariableLengthTypes.LVAR_BINARY_NUMBER_16_32; }
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        public override byte Number
        {
            get { return _registerCode; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override bool CanBeSaved
        {
            get { return false; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        public override bool IsAvailableInT1Mode
        {
            get { return true; }
        }

        public override ReadData[] OnDecode(Parameter parameter)
        {
            // The head block carries reads 0-11 and each later block 16 more: register 113 starts
            // at read 12, register 114 at read 28.
            int firstRead = 12 + ((_registerCode - 112 - 1) * Length);

            // A block starting at or beyond the record count holds no reads and yields an empty
            // array; otherwise the count exceeds 12, so the head's Values list is not empty for
            // First().
            if (firstRead < EnergyConsumption1Value.Count)
            {
                var data = (byte[])parameter.DataValue;

                // The first head read is already truncated to its month, so using its date as
                // reference keeps later blocks on the same month grid.
                var firstValue = EnergyConsumption1Value.Values.First();

                return EnergyConsumption1.Decode(firstValue.ReadDate, firstValue.SureReading, data, 0, Length, firstRead, EnergyConsumption1Value.Count);
            }
            else
            {
                return new ReadData[0];
            }
        }

        protected override byte[] OnEncode(ReadData[] value)
        {
            throw new NotSupportedException();
        }
    }
}
