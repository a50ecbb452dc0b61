namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
    using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
    using AT.Enums;
    using AT.Models.Parameters;
    using AT.Communication.Registers;
    using Apt.Utils;
    using Apt.Utils.Conversion;

    /// <summary>
    /// Water leak event threshold register base class.
    /// </summary>
    public abstract class CfgWaterLeakEventThresholdBase : Register<WaterLeakageThreshold>
    {
        private readonly sbyte _flowDecimalPlaces;

        /// <summary>
        /// Gets the pulse type.
        /// </summary>
        /// <value>
        /// The pulse type.
        /// </value>
        protected abstract WaterMeterPulseTypes PulseType { get; }

        /// <summary>
        /// Gets Average Duration.
        /// </summary>
        /// <value>
        /// Average Duration.
        /// </value>
        protected abstract int AverageDurationPeriod { get; }

        /// <summary>
        /// Gets the flow units.
        /// </summary>
        /// <value>
        /// The flow units.
        /// </value>
        public abstract Units FlowThresholdDtUnit { get; }

        /// <summary>
        /// Gets the flow decimal places.
        /// </summary>
        /// <value>
        /// The flow decimal places.
        /// </value>
        [SuppressMessage("Microsoft.Naming",
             "CA1720:IdentifiersShouldNotContainTypeNames",
             MessageId = "decimal")]
        public sbyte DecimalPlaces
        {
            get
            {
                return _flowDecimalPlaces;
            }
        }

        /// <summary>
        /// Gets the minimum flow threshold dt.
        /// </summary>
        /// <value>
        /// The minimum flow threshold dt.
        /// </value>
        public virtual decimal MinFlowThresholdDt
        {
            get
            {
                // A larger raw value gives a smaller flow, so raw 254 gives the minimum. Ceiling
                // keeps the rounded minimum inside the range the register can hold.
                return CalculateFlow(254, MathExtensions.Ceiling);
            }
        }

        /// <summary>
        /// Gets the maximum flow threshold dt.
        /// </summary>
        /// <value>
        /// The maximum flow threshold dt.
        /// </value>
        public decimal MaxFlowThresholdDt
        {
            get
            {
                // Raw 1 gives the largest flow. Floor keeps the rounded maximum from going past
                // what raw 1 stands for.
                return CalculateFlow(1, MathExtensions.Floor);
            }
        }

        /// <summary>
        /// Gets the maximum measurement time.
        /// </summary>
        /// <value>
        /// The maximum measurement time.
        /// </value>
        public ushort MaxMeasurementTime
        {
            get
            {
                return 2550;
            }
        }

        /// <summary>
        /// Gets the minimum measurement time.
        /// </summary>
        /// <value>
        /// The minimum measurement time.
        /// </value>
        public ushort MinMeasurementTime
        {
            get
            {
                return 10;
            }
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public override byte Length
        {
            get
            {
                return 2;
            }

            // The length is fixed, so assigning to it has no effect.
            set
            {
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CfgWaterLeakEventThresholdBase"/> class.
        /// </summary>
        /// <param name="flowDecimalPlaces">
        /// The flow decimal places.
        /// </param>
        protected CfgWaterLeakEventThresholdBase(sbyte flowDecimalPlaces)
        {
            // The decimal places fixed here set how every flow value is rounded, both when
            // decoding and when encoding.
            _flowDecimalPlaces = flowDecimalPlaces;
        }

        /// <summary>
        /// Called when [encode].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// register value on data bytes
        /// </returns>
        protected override byte[] OnEncode(WaterLeakageThreshold value)
        {
            // Two bytes: the raw flow byte, then the measurement counter.
            return new[] { CalculateFlowRegisterValue(value.FlowThresholdDt), value.MeasurementCounter };
        }

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>
        /// decoded value
        /// </returns>
        protected override WaterLeakageThreshold OnDecode(byte[] data)
        {
            return new WaterLeakageThreshold
            {
                FlowThresholdDt = CalculateFlow(data[0]),
                MeasurementCounter = data[1]
            };
        }

        /// <summary>
        /// Calculates the flow.
        /// </summary>
        /// <param name="rawValue">The raw value.</param>
        /// <param name="round">The round.</param>
        /// <returns>
        /// flow
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "1",
            Justification = "It must be not null because of controlling valid register values.")]
        protected decimal CalculateFlow(byte rawValue, Func<decimal, int, decimal> round)
        {
            // The flow comes from the pulse type, the averaging period and the unit, so subclasses
            // that change any of these change what a given raw byte means.
            var result = ManufacturerFlowCalculator.CalculateFlowDt0_3600(
                PulseType,
                AverageDurationPeriod,
                FlowThresholdDtUnit,
                rawValue);

            // The rounding function is passed in so the limits can round outward while ordinary
            // decoding rounds to nearest.
            result = round(result, DecimalPlaces);

            return result;
        }

        /// <summary>
        /// Calculates the flow.
        /// </summary>
        /// <param name="rawValue">The raw value.</param>
        /// <returns>
        /// flow
        /// </returns>
        public decimal CalculateFlow(byte rawValue)
        {
            // Decoding rounds to nearest at DecimalPlaces, so encoding a decoded value gives back
            // the same raw byte only if the flow calculations map each other back.
            return CalculateFlow(rawValue, MathExtensions.Round);
        }

        /// <summary>
        /// Calculates the flow register value.
        /// </summary>
        /// <param name="flow">
        /// The flow.
        /// </param>
        /// <returns>
        /// register value
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "1",
            Justification = "It must be not null because of controlling valid register values.")]
        public byte CalculateFlowRegisterValue(decimal flow)
        {
            // The flow is rounded to the display precision before conversion, so values that
            // differ only beyond DecimalPlaces encode to the same byte.
            flow = MathExtensions.Round(flow, DecimalPlaces);

            // The cast to byte wraps instead of clamping, so this relies on the flow already lying
            // between MinFlowThresholdDt and MaxFlowThresholdDt.
            return
                (byte)
                MathExtensions.Round(
                    ManufacturerFlowCalculator.CalculateRegisterValueDt0_3600(
                        PulseType,
                        AverageDurationPeriod,
                        FlowThresholdDtUnit,
                        flow), 
                    0);
        }

        /// <summary>
        /// Validates the on encode.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Value is out of range.</exception>
        protected override void ValidateOnEncode(WaterLeakageThreshold value)
        {
            // Both fields are range checked before encoding. The time is checked between 10 and
            // 2550, which is 255 steps of 10.
            ValidationUtils.ThrowIfIsOutOfRange(MinFlowThresholdDt, MaxFlowThresholdDt, value.FlowThresholdDt);
            ValidationUtils.ThrowIfIsOutOfRange(MinMeasurementTime, MaxMeasurementTime, value.MeasurementTime);
        }
    }
}
