/*
 * Base for a writable two-byte minimum flow threshold register. The first byte is a raw flow
 * value, converted through the manufacturer flow calculator with the subclass's pulse type,
 * averaging period and unit. The second byte is the measurement counter, which passes through
 * unchanged. Encoding is validated against flow bounds taken from the raw extremes and against a
 * measurement time range of 10 to 2550.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds
{
	public abstract class CfgMinFlowEventThresholdBase : Register<MinFlowThreshold>
	{
		// decimal places
		private readonly sbyte _flowDecimalPlaces;
		
		/// <summary>
		/// Supplied by the subclass and passed to every flow conversion, together with
		/// FlowThresholdDtUnit.
		/// </summary>
		protected abstract WaterMeterPulseTypes PulseType { get; }
		protected abstract int AverageDurationPeriod { get; }

		#region Public properties

		public abstract Units FlowThresholdDtUnit { get; }
		public sbyte DecimalPlaces { get { return _flowDecimalPlaces; } }

		#endregion
		
		[SuppressMessage("NDepend", "ND1601:UseCorrectCapitalizationOnIdentifiers", MessageId = "Threshold", Justification = "Threshold is correct")]
		public virtual decimal MinFlowThresholdDt
		{
			// The flow falls as the raw byte rises, so the minimum comes from raw 254, rounded
			// up, and the maximum from raw 1, rounded down.
			get { return CalculateFlow(254, MathExtensions.Ceiling); }
		}

		public decimal MaxFlowThresholdDt
		{
			get { return CalculateFlow(1, MathExtensions.Floor); }
		}

		[SuppressMessage("NDepend", "ND1601:UseCorrectCapitalizationOnIdentifiers", MessageId="Threshold", Justification="Threshold is correct")]
		public ushort MaxMeasurementTime
		{
			// The range 10 to 2550 is only checked in ValidateOnEncode, against MeasurementTime;
			// the counter byte itself is not limited here.
			get { return 2550; }
		}

		[SuppressMessage("NDepend", "ND1601:UseCorrectCapitalizationOnIdentifiers", MessageId = "Threshold", Justification = "Threshold is correct")]
		public ushort MinMeasurementTime
		{
			get { return 10; }
		}

		[SuppressMessage("NDepend", "ND1705:DoNotOverloadOperatorsOnDifferentTypes", Justification = "In false alarm. Only get is used")]
		public override byte Length
		{
			get { return 2; }
			set {}
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		protected CfgMinFlowEventThresholdBase(sbyte flowDecimalPlaces)
		{
			_flowDecimalPlaces = flowDecimalPlaces;
		}

		#region Overrides of Register<MinFlowThreshold>

		protected override byte[] OnEncode(MinFlowThreshold value)
		{
			return new[] { CalculateFlowRegisterValue(value.FlowThresholdDt), value.MeasurementCounter };
		}

		/// <summary>
		/// Decoding rounds to the nearest value at DecimalPlaces, unlike the inward-rounded bounds,
		/// and takes the counter byte unchanged.
		/// </summary>
		protected override MinFlowThreshold OnDecode(byte[] data)
		{
			return new MinFlowThreshold
			       	{
			       		FlowThresholdDt = CalculateFlow(data[0]),
			       		MeasurementCounter = data[1]
			       	};
		}

		/// <summary>
		/// Every flow conversion goes through here. The raw byte is turned into a flow by the
		/// calculator, then the caller's rounding is applied at DecimalPlaces.
		/// </summary>
		protected decimal CalculateFlow(byte rawValue, Func<decimal, int, decimal> round)
		{
			var result = ManufacturerFlowCalculator.CalculateFlowDt0_3600(PulseType, AverageDurationPeriod, FlowThresholdDtUnit, rawValue);
			result = round(result, DecimalPlaces);
			return result;
		}

		public decimal CalculateFlow(byte rawValue)
		{
			return CalculateFlow(rawValue, MathExtensions.Round);
		}
		
		/// <summary>
		/// The flow is first rounded to DecimalPlaces, so encoding matches what decoding can
		/// return. The calculator's raw result is then rounded to a whole number and narrowed to a
		/// byte.
		/// </summary>
		public byte CalculateFlowRegisterValue(decimal flow)
		{
			flow = MathExtensions.Round(flow, DecimalPlaces);
			return (byte)MathExtensions.Round(ManufacturerFlowCalculator.CalculateRegisterValueDt0_3600(PulseType, AverageDurationPeriod, FlowThresholdDtUnit, flow), 0);
		}

		#endregion
		
		#region Overrides of Register<MinFlowThreshold>

		/// <summary>
		/// Both checks run on the value being encoded. The flow is checked against the computed
		/// bounds, and the measurement time against 10 to 2550.
		/// </summary>
		protected override void ValidateOnEncode(MinFlowThreshold value)
		{
			ValidationUtils.ThrowIfIsOutOfRange(MinFlowThresholdDt, MaxFlowThresholdDt, value.FlowThresholdDt);
			ValidationUtils.ThrowIfIsOutOfRange(MinMeasurementTime, MaxMeasurementTime, value.MeasurementTime);
		}

		#endregion
	}
}
