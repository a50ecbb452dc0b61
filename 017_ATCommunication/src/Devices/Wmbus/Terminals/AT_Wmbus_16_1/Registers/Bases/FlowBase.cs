/*
 * Decodes a read-only 2-byte instantaneous flow and reports it as an InstantFlow parameter. The
 * code picks a time-based or a volume-based formula depending on which byte carries the
 * measurement. Writing is refused.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases
{
    using System;

    using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
    using AT.Communication.Registers;
    using AT.Enums;
    using AT.Models.Parameters;
    using Apt.Utils;
    using Apt.Utils.Conversion;

    /// <summary>
    /// Szybkość zużycia.
    /// </summary>
    public abstract class FlowBase : Register<decimal>
    {
        protected abstract sbyte DecimalPlaces { get; }

        protected abstract WaterMeterPulseTypes PulseType { get; }

        protected abstract int AverageDurationPeriod { get; }

        public abstract Units Unit { get; }

        public override byte Length
        {
            get
            {
                return 2;
            }

            set
            {
            }
        }

        public override bool IsReadOnly => true;

        protected override decimal OnDecode(byte[] data)
        {
            byte rd = data[0];
            byte v = data[1];

            // This test comes first because 255 in the first byte with 0 in the second would
            // otherwise fall into the time-based branch. This pair means no flow and yields 0.
            if (rd == 255 && v == 0)
            {
                return 0.0M;
            }

            // A nonzero first byte with a second byte of 0 or 1 is computed from the first byte;
            // for example, (10, 1) uses 10.
            if (rd != 0 && (v == 0 || v == 1))
            {
                return this.CalculateFlowDt(rd);
            }

            // When the first byte is 0 and the second is 2 or more, the second byte carries the
            // measurement; for example, (0, 5) uses 5.
            if (rd == 0 && v != 0 && v != 1)
            {
                return this.CalculateFlowDv(v);
            }

            // Any other pair matches no case and throws, for example (0, 0), (0, 1) or (10, 7).
            throw new ArgumentOutOfRangeException("data is out of range");
        }

        private decimal CalculateFlowDv(byte dv)
        {
            return ManufacturerFlowCalculator.CalculateFlowDv3600_900000(this.PulseType, this.AverageDurationPeriod, this.Unit, dv).Round(this.DecimalPlaces);
        }

        private decimal CalculateFlowDt(byte dt)
        {
            return ManufacturerFlowCalculator.CalculateFlowDt0_3600(this.PulseType, this.AverageDurationPeriod, this.Unit, dt).Round(this.DecimalPlaces);
        }

        protected override byte[] OnEncode(decimal value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reports the last decoded Value with the subclass's Unit.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
                       {
                           new Numeric(
                               Types.InstantFlow,
                               this.Value,
                               null,
                               this.Unit)
                       };
        }

        internal override bool HasInstantReadParameters => true;
    }
}
