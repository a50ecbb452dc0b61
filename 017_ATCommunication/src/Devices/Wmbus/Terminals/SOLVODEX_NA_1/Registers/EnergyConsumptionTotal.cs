/*
 * Builds a virtual register that is never read from the meter: each get of Value assembles a new
 * Data.EnergyConsumptionTotal from the first consumption register and the history registers given
 * at construction. Those source registers are reported through IsDependentOn. Setting Value has no
 * effect, and OnDecode ignores its parameter and returns the same merge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// All monthly energy-consumption values in one list (register 0x7F). Nothing is read for it:
    /// its value is gathered from register 0x70 and the registers after it, Month 0 being the
    /// newest month, so a month stays in its place when a register before it was not read. Empty header fields stay null until register 0x70 is read.
    /// </summary>
    public class EnergyConsumptionTotal : WmbusRegister<Data.EnergyConsumptionTotal>
    {
        private readonly EnergyConsumption1 _energyConsumption1;
        private readonly EnergyConsumptionX[] _energyConsumptionX;

        /// <summary>
        /// The first register is required since it supplies the header and months 0-11; a null
        /// history list becomes empty, so Value still works with the first register alone.
        /// </summary>
        internal EnergyConsumptionTotal(EnergyConsumption1 energyConsumption1, params EnergyConsumptionX[] energyConsumptionX)
        {
            if (energyConsumption1 == null)
            {
                throw new ArgumentNullException("energyConsumption1");
            }
            _energyConsumption1 = energyConsumption1;
            _energyConsumptionX = energyConsumptionX ?? new EnergyConsumptionX[0];
        }

        public override IRegister[] IsDependentOn
        {
            // Lists the first register ahead of the history registers, in constructor order.
            get { return new IRegister[] { _energyConsumption1 }.Concat(_energyConsumptionX).ToArray(); }
        }

        internal override bool IsVirtualRegister { get { return true; } }

        public override byte Length { get { return 0; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_NO_DATA; } }
        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        public override byte Number { get { return RegisterCodes.EnergyConsumptionTotal; } }
        public override bool IsReadOnly { get { return true; } }
        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return false; } }
        public override bool CanBeReset { get { return false; } }

        public override Data.EnergyConsumptionTotal Value
        {
            get
            {
                var first = _energyConsumption1.Value;
                var values = new List<Data.EnergyConsumptionValue>();
                // Without decoded month values in the first register, no history values are added
                // either, even when later registers hold data.
                if (first != null && first.Values != null)
                {
                    values.AddRange(first.Values.Select((v, i) => new Data.EnergyConsumptionValue { Month = i, Value = v }));
                    foreach (var register in _energyConsumptionX)
                    {
                        if (register.Value != null)
                        {
                            // Each history value gets Month = FirstRead + i, so value 0 of
                            // register 0x71 becomes month 12; values follow the constructor's
                            // register order, not month order.
                            values.AddRange(register.Value.Select((v, i) => new Data.EnergyConsumptionValue { Month = register.FirstRead + i, Value = v }));
                        }
                    }
                }
                return new Data.EnergyConsumptionTotal
                    {
                        Count = first != null ? first.Count : (byte?)null,
                        CurrentNumberOfSettings = first != null ? first.CurrentNumberOfSettings : (ushort?)null,
                        NumberOfSettingsChanges = first != null ? first.NumberOfSettingsChanges : (byte?)null,
                        Values = values.ToArray()
                    };
            }
            // Assignments are dropped because the value is always computed from the source
            // registers.
            protected set { }
        }

        public override Data.EnergyConsumptionTotal OnDecode(Parameter parameter)
        {
            // Returns the merge of the source registers' current values; the parameter's data is
            // never looked at.
            return Value;
        }

        protected override byte[] OnEncode(Data.EnergyConsumptionTotal value)
        {
            throw new NotSupportedException();
        }
    }
}
