/*
 * Converts between water volume and meter impulse counts using weights given in litres per
 * impulse. GetPulseWeightLiters holds the single weight table, and GetPulseWeight divides it by
 * 1000 to give cubic metres. The count and volume methods divide or multiply by the chosen weight
 * and then round the result.
 */
using Apt.Utils.Conversion;
using AT.Enums;
using Apt.Utils;
namespace AT.Meters
{
public static class WaterMeterPulse
{
public static WaterMeterPulseTypes[] GetPulseTypes()
	{
		return new[] { WaterMeterPulseTypes.PULSE_1_L_PER_IMP, WaterMeterPulseTypes.PULSE_2_5_L_PER_IMP, WaterMeterPulseTypes.PULSE_10_L_PER_IMP, WaterMeterPulseTypes.PULSE_25_L_PER_IMP, WaterMeterPulseTypes.PULSE_100_L_PER_IMP, WaterMeterPulseTypes.PULSE_250_L_PER_IMP, WaterMeterPulseTypes.PULSE_1000_L_PER_IMP };
	}

public static int GetImpulsesCount(decimal volume, WaterMeterPulseTypes pulseTypes)
	{
		// Volume is taken in cubic metres here. For example, 0.05 with PULSE_10_L_PER_IMP gives
		// 0.05 / 0.01 = 5 impulses.
		decimal pulseWeight = GetPulseWeight(pulseTypes);
		return (int) MathExtensions.Round(volume/pulseWeight, 0);
	}

public static int GetImpulsesCountLiters(decimal volume, WaterMeterPulseTypes pulseTypes)
	{
		// Volume is in litres here, so 50 L at 10 L per impulse also gives 5 impulses.
		decimal pulseWeight = GetPulseWeightLiters(pulseTypes);
		return (int) MathExtensions.Round(volume/pulseWeight, 0);
	}

public static decimal GetVolume(int impulses, WaterMeterPulseTypes pulseTypes)
	{
		decimal pulseWeight = GetPulseWeight(pulseTypes);
		// Rounding to three places in cubic metres keeps whole-litre resolution.
		return MathExtensions.Round((impulses * pulseWeight), 3);
	}

///<summary>
/// Result in litres
///</summary>
public static decimal GetVolumeLiters(int impulses, WaterMeterPulseTypes pulseTypes)
	{
		decimal pulseWeight = GetPulseWeightLiters(pulseTypes);
		return MathExtensions.Round((impulses * pulseWeight), 3);
	}

///<summary>
/// Result in litres
///</summary>
public static decimal GetPulseWeightLiters(WaterMeterPulseTypes pulseTypes)
	{
		switch (pulseTypes)
		{
		case WaterMeterPulseTypes.PULSE_1_L_PER_IMP:
			return 1;
		case WaterMeterPulseTypes.PULSE_2_5_L_PER_IMP:
			return 2.5m;
		case WaterMeterPulseTypes.PULSE_10_L_PER_IMP:
			return 10;
		case WaterMeterPulseTypes.PULSE_25_L_PER_IMP:
			return 25;
		case WaterMeterPulseTypes.PULSE_100_L_PER_IMP:
			return 100;
		case WaterMeterPulseTypes.PULSE_250_L_PER_IMP:
			return 250;
		case WaterMeterPulseTypes.PULSE_1000_L_PER_IMP:
			return 1000;
		// The thirds are stored as 28-digit decimals, so a count times one of these weights can
		// fall just short of a whole litre before rounding.
		case WaterMeterPulseTypes.PULSE_0_25_L_PER_IMP:
			return 0.25m;
		case WaterMeterPulseTypes.PULSE_0_33_L_PER_IMP:
			return 0.3333333333333333333333333333m;
		case WaterMeterPulseTypes.PULSE_33_3_L_PER_IMP:
			return 33.333333333333333333333333333m;
		case WaterMeterPulseTypes.PULSE_333_3_L_PER_IMP:
		return 333.33333333333333333333333333m;
		case WaterMeterPulseTypes.PULSE_10000_L_PER_IMP:
			return 10000;
		}
		// Any type not matched above is treated as 1 L per impulse rather than rejected.
		return 1.0m;
	}

///<summary>
/// Result in cubic meters
///</summary>
public static decimal GetPulseWeight(WaterMeterPulseTypes pulseTypes)
	{
		// For example, 2.5 L per impulse becomes 0.0025 m³.
		return GetPulseWeightLiters(pulseTypes) / 1000;
	}
}
}
