/*
 * Decodes one value information byte and its extension bytes into a type, a numeric code, a unit,
 * a value category and a scale factor. The constructor stores the raw bytes and sorts the byte
 * into a type by its low seven bits. It then builds VIF_CODE from that byte alone or, for the
 * Linear type, from the byte and the first extension byte. Finally it looks the code up to fill
 * Units, Multiplier and ValueType. Every property has a private setter written only along that
 * constructor path, and each step reads what the step before it wrote, so the order of the calls
 * matters.
 */
using System;

namespace WmbusStandard.Parameters
{
    /// <summary>
    /// Holds the decoded result of one value information block. Nothing can be changed after
    /// construction except through the VIFE array reference the caller passed in.
    /// </summary>
    public class VIB
    {
        /// <summary>
        /// Decides how the constructor builds VIF_CODE. Only Primary and Linear produce a code;
        /// every other type leaves VIF_CODE at the enum's zero value before the unit lookup runs.
        /// </summary>
        public VIF_TYPES VIF_TYPE { get; private set; }
        /// <summary>
        /// Taken from the low seven bits of the extension byte that follows the code bytes, and
        /// only when the byte before it has its 0x80 extension flag set. Otherwise it keeps the
        /// enum's default value, which ToString still prints.
        /// </summary>
        public VIFE_COMBINABLE_TYPES VIFE_COMBINABLE_TYPE { get; private set; }
        /// <summary>
        /// The raw byte exactly as passed in, bit 7 included. The type check and the Primary code
        /// mask that bit off, but the Linear code keeps it in its high byte.
        /// </summary>
        public byte VIF { get; private set; }
        /// <summary>
        /// Stored as the reference the caller passed. The constructor reads its Length for Primary
        /// and Linear VIFs, so for those types it must not be null.
        /// </summary>
        public byte[] VIFE { get; private set; }
        /// <summary>
        /// For Primary this is VIF with bit 7 cleared; for Linear it is a two-byte value built from
        /// VIF and the first extension byte. Its value selects the case in SetMultiplierAndUnits.
        /// </summary>
        public VIF_CODES VIF_CODE { get; private set; }
        /// <summary>
        /// Left at the enum default, like Units, when VIF_CODE matches no case in
        /// SetMultiplierAndUnits. Several different codes share each category, so it alone does not
        /// identify the quantity.
        /// </summary>
        public ValueTypes ValueType { get; private set; }
        /// <summary>
        /// Scale factor that goes with Units. It starts at 1 and stays 1 for every case that sets
        /// no factor, such as the time and date codes, and for codes that match no case.
        /// </summary>
        public decimal Multiplier { get; private set; }
        public Units Units { get; private set; }

        /// <summary>
        /// VIF must be stored before the type check, and VIF_CODE must be final before the unit
        /// lookup reads it. Swapping these steps would classify the default byte 0 or look up a
        /// code that has not been built yet.
        /// </summary>
        public VIB(byte VIF, byte[] VIFE)
        {
            // Set before anything else so that cases which assign only Units and ValueType keep a
            // neutral factor of 1 rather than decimal's default of 0. The time and date codes, and
            // codes with no case at all, rely on this.
            Multiplier = 1; //default value

            this.VIF = VIF;

            // SetVifType reads the VIF property, not the parameter, so it has to run after the
            // assignment above.
            SetVifType();

            this.VIFE = VIFE;


            // The parameters VIF and VIFE hide the properties of the same names. Both hold the
            // same values at this point, so the mix of VIF and this.VIF, or VIFE and this.VIFE,
            // below reads identical bytes.
            switch (VIF_TYPE)
            {
                case VIF_TYPES.Primary:
                    {
                        // Clearing the extension flag leaves a value from 0x00 to 0x7A. For
                        // example, VIF 0x84 and VIF 0x04 both give code 0x04.
                        VIF_CODE = (VIF_CODES)(VIF & 0x7F);

                        // The combinable type is read only when VIF's bit 7 says an extension
                        // follows and at least one extension byte was supplied. With an empty
                        // array or a clear bit, it keeps its default.
                        if (VIFE.Length > 0 && (this.VIF & 0x80) > 0)
                        {
                            // Only the first extension byte is used here. Its own bit 7 is
                            // dropped, and any later bytes are not read.
                            VIFE_COMBINABLE_TYPE = (VIFE_COMBINABLE_TYPES)(VIFE[0] & 0x7F);
                        }

                        break;
                    }
                case VIF_TYPES.Linear:
                    {
                        // With no extension bytes the Linear code cannot be formed. VIF_CODE then
                        // keeps the enum's zero value, and the combinable type is not read either.
                        if (VIFE.Length > 0)
                        {
                            // Shift binds tighter than &, and & tighter than |, so this is (VIF <<
                            // 8) | (VIFE[0] & 0x7F). The whole VIF, bit 7 included, goes in the
                            // high byte, and the first extension byte without its flag goes in the
                            // low byte. For example, VIF 0xFB with VIFE[0] 0x9A gives 0xFB1A,
                            // while VIF 0x7B with the same extension gives 0x7B1A.
                            VIF_CODE = (VIF_CODES)(VIF << 8 | VIFE[0] & 0x7F);

                            // The flag is taken from VIFE[0] here instead of VIF, because the
                            // first extension byte already forms part of the code. The combinable
                            // type comes from the second byte, and only when a second byte exists.
                            if (VIFE.Length > 1 && (this.VIFE[0] & 0x80) > 0)
                            {
                                VIFE_COMBINABLE_TYPE = (VIFE_COMBINABLE_TYPES)(VIFE[1] & 0x7F);
                            }
                        }

                        break;
                    }
                // Any, ManufacturerSpecific and PlainText, the last reaching the default branch,
                // build no code. VIF_CODE keeps its zero value for them when the unit lookup below
                // runs.
                case VIF_TYPES.Any:
                    break;
                case VIF_TYPES.ManufacturerSpecific:
                    break;
                default:
                    break;
            }

            // Every branch of the switch above reaches this call, including the empty ones. It
            // must stay last because it reads the final VIF_CODE.
            SetMultiplierAndUnits();
        }

        /// <summary>
        /// Classifies the VIF by its low seven bits, so the extension flag never changes the type.
        /// Values 0x00 to 0x7A are Primary, 0x7C is PlainText, 0x7E is Any and 0x7F is
        /// ManufacturerSpecific. 0x7B and 0x7D are Linear.
        /// </summary>
        private void SetVifType()
        {
            // The tests below do not overlap and together cover 0x00 to 0x7F. So exactly one
            // branch assigns VIF_TYPE for any input byte, whatever its bit 7.
            if ((VIF & 0x7F) < 0x7B) //primary VIF type
            {
                VIF_TYPE = VIF_TYPES.Primary;
            }
            else if ((VIF & 0x7F) == 0x7B || (VIF & 0x7F) == 0x7D) //linear extension VIF type
            {
                VIF_TYPE = VIF_TYPES.Linear;
            }
            else if ((VIF & 0x7F) == 0x7C) //plaintext VIF type
            {
                VIF_TYPE = VIF_TYPES.PlainText;
            }
            else if ((VIF & 0x7F) == 0x7E) //any VIF type
            {
                VIF_TYPE = VIF_TYPES.Any;
            }
            else if ((VIF & 0x7F) == 0x7F) //manufacturer specific VIF type
            {
                VIF_TYPE = VIF_TYPES.ManufacturerSpecific;
            }
        }

        /// <summary>
        /// Looks VIF_CODE up in a single switch and sets Units and ValueType, plus Multiplier for
        /// scaled quantities. Each case stands alone and ends in break. Within each quantity the
        /// cases step the factor by powers of ten, and Units names the unit that the factor scales
        /// into.
        /// </summary>
        private void SetMultiplierAndUnits()
        {
            switch (VIF_CODE)
            {
                // Energy in Wh, one case per decade from 0.001 to 10000. Units and Multiplier are
                // set as a pair: under the 0.01 case, 12345 times the factor is 123.45 in Wh.
                case VIF_CODES.VIF_ENERGY_0_001WH:
                    {
                        Units = Units.ENERGY_Wh;
                        Multiplier = 0.001M;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_0_01WH:
                    {
                        Units = Units.ENERGY_Wh;
                        Multiplier = 0.01M;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_0_1WH:
                    {
                        Units = Units.ENERGY_Wh;
                        Multiplier = 0.1M;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_1WH:
                    {
                        Units = Units.ENERGY_Wh;
                        Multiplier = 1;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_10WH:
                    {
                        Units = Units.ENERGY_Wh;
                        Multiplier = 10;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_100WH:
                    {
                        Units = Units.ENERGY_Wh;
                        Multiplier = 100;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_1000WH:
                    {
                        Units = Units.ENERGY_Wh;
                        Multiplier = 1000;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_10000WH:
                    {
                        Units = Units.ENERGY_Wh;
                        Multiplier = 10000;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                // The same eight decades in kJ. Only Units differs from the Wh cases and ValueType
                // stays ENERGY, so ValueType alone cannot tell Wh from kJ.
                case VIF_CODES.VIF_ENERGY_0_001KJ:
                    {
                        Units = Units.ENERGY_KJ;
                        Multiplier = 0.001M;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_0_01KJ:
                    {
                        Units = Units.ENERGY_KJ;
                        Multiplier = 0.01M;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_0_1KJ:
                    {
                        Units = Units.ENERGY_KJ;
                        Multiplier = 0.1M;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_1KJ:
                    {
                        Units = Units.ENERGY_KJ;
                        Multiplier = 1;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_10KJ:
                    {
                        Units = Units.ENERGY_KJ;
                        Multiplier = 10;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_100KJ:
                    {
                        Units = Units.ENERGY_KJ;
                        Multiplier = 100;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_1000KJ:
                    {
                        Units = Units.ENERGY_KJ;
                        Multiplier = 1000;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                case VIF_CODES.VIF_ENERGY_10000KJ:
                    {
                        Units = Units.ENERGY_KJ;
                        Multiplier = 10000;
                        ValueType = ValueTypes.ENERGY;
                        break;
                    }
                // Volume in litres from 0.001 to 10000 per step. For example, 2500 times the 0.001
                // factor is 2.5 in L.
                case VIF_CODES.VIF_VOLUME_0_001L:
                    {
                        Units = Units.VOLUME_L;
                        Multiplier = 0.001M;
                        ValueType = ValueTypes.VOLUME;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_0_01L:
                    {
                        Units = Units.VOLUME_L;
                        Multiplier = 0.01M;
                        ValueType = ValueTypes.VOLUME;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_0_1L:
                    {
                        Units = Units.VOLUME_L;
                        Multiplier = 0.1M;
                        ValueType = ValueTypes.VOLUME;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_1L:
                    {
                        Units = Units.VOLUME_L;
                        Multiplier = 1;
                        ValueType = ValueTypes.VOLUME;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_10L:
                    {
                        Units = Units.VOLUME_L;
                        Multiplier = 10;
                        ValueType = ValueTypes.VOLUME;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_100L:
                    {
                        Units = Units.VOLUME_L;
                        Multiplier = 100;
                        ValueType = ValueTypes.VOLUME;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_1000L:
                    {
                        Units = Units.VOLUME_L;
                        Multiplier = 1000;
                        ValueType = ValueTypes.VOLUME;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_10000L:
                    {
                        Units = Units.VOLUME_L;
                        Multiplier = 10000;
                        ValueType = ValueTypes.VOLUME;
                        break;
                    }
                // Mass in kg over the same eight decades as energy and volume. The 1000 case makes
                // each count 1000 kg.
                case VIF_CODES.VIF_MASS_0_001KG:
                    {
                        Units = Units.MASS_kG;
                        Multiplier = 0.001M;
                        ValueType = ValueTypes.MASS;
                        break;
                    }
                case VIF_CODES.VIF_MASS_0_01KG:
                    {
                        Units = Units.MASS_kG;
                        Multiplier = 0.01M;
                        ValueType = ValueTypes.MASS;
                        break;
                    }
                case VIF_CODES.VIF_MASS_0_1KG:
                    {
                        Units = Units.MASS_kG;
                        Multiplier = 0.1M;
                        ValueType = ValueTypes.MASS;
                        break;
                    }
                case VIF_CODES.VIF_MASS_1KG:
                    {
                        Units = Units.MASS_kG;
                        Multiplier = 1;
                        ValueType = ValueTypes.MASS;
                        break;
                    }
                case VIF_CODES.VIF_MASS_10KG:
                    {
                        Units = Units.MASS_kG;
                        Multiplier = 10;
                        ValueType = ValueTypes.MASS;
                        break;
                    }
                case VIF_CODES.VIF_MASS_100KG:
                    {
                        Units = Units.MASS_kG;
                        Multiplier = 100;
                        ValueType = ValueTypes.MASS;
                        break;
                    }
                case VIF_CODES.VIF_MASS_1000KG:
                    {
                        Units = Units.MASS_kG;
                        Multiplier = 1000;
                        ValueType = ValueTypes.MASS;
                        break;
                    }
                case VIF_CODES.VIF_MASS_10000KG:
                    {
                        Units = Units.MASS_kG;
                        Multiplier = 10000;
                        ValueType = ValueTypes.MASS;
                        break;
                    }
                // On-time cases set only Units and ValueType. Multiplier keeps the constructor's
                // 1, and the scale is carried by the unit itself, from seconds to days.
                case VIF_CODES.VIF_ON_TIME_SEC:
                    {
                        Units = Units.TIME_Seconds;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                case VIF_CODES.VIF_ON_TIME_MIN:
                    {
                        Units = Units.TIME_Minutes;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                case VIF_CODES.VIF_ON_TIME_HOURS:
                    {
                        Units = Units.TIME_Hours;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                case VIF_CODES.VIF_ON_TIME_DAYS:
                    {
                        Units = Units.TIME_Days;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                // Operating time uses the same units and ValueType as on-time. After decoding, the
                // two differ only in VIF_CODE.
                case VIF_CODES.VIF_OPERATING_TIME_SEC:
                    {
                        Units = Units.TIME_Seconds;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                case VIF_CODES.VIF_OPERATING_TIME_MIN:
                    {
                        Units = Units.TIME_Minutes;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                case VIF_CODES.VIF_OPERATING_TIME_HOURS:
                    {
                        Units = Units.TIME_Hours;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                case VIF_CODES.VIF_OPERATING_TIME_DAYS:
                    {
                        Units = Units.TIME_Days;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                // Power in W from 0.001 to 10000. ValueType is assigned before Multiplier here,
                // unlike the energy cases, but the three assignments do not depend on each other,
                // so the order has no effect.
                case VIF_CODES.VIF_POWER_0_001W:
                    {
                        Units = Units.POWER_W;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 0.001M;
                        break;
                    }
                case VIF_CODES.VIF_POWER_0_01W:
                    {
                        Units = Units.POWER_W;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 0.01M;
                        break;
                    }
                case VIF_CODES.VIF_POWER_0_1W:
                    {
                        Units = Units.POWER_W;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 0.1M;
                        break;
                    }
                case VIF_CODES.VIF_POWER_1W:
                    {
                        Units = Units.POWER_W;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 1;
                        break;
                    }
                case VIF_CODES.VIF_POWER_10W:
                    {
                        Units = Units.POWER_W;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 10;
                        break;
                    }
                case VIF_CODES.VIF_POWER_100W:
                    {
                        Units = Units.POWER_W;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 100;
                        break;
                    }
                case VIF_CODES.VIF_POWER_1000W:
                    {
                        Units = Units.POWER_W;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 1000;
                        break;
                    }
                case VIF_CODES.VIF_POWER_10000W:
                    {
                        Units = Units.POWER_W;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 10000;
                        break;
                    }
                // Power in kJ/h over the same decades as the W cases. As with energy, only Units
                // separates the two families.
                case VIF_CODES.VIF_POWER_0_001KJPH:
                    {
                        Units = Units.POWER_KJ_h;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 0.001M;
                        break;
                    }
                case VIF_CODES.VIF_POWER_0_01KJPH:
                    {
                        Units = Units.POWER_KJ_h;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 0.01M;
                        break;
                    }
                case VIF_CODES.VIF_POWER_0_1KJPH:
                    {
                        Units = Units.POWER_KJ_h;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 0.1M;
                        break;
                    }
                case VIF_CODES.VIF_POWER_1KJPH:
                    {
                        Units = Units.POWER_KJ_h;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 1;
                        break;
                    }
                case VIF_CODES.VIF_POWER_10KJPH:
                    {
                        Units = Units.POWER_KJ_h;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 10;
                        break;
                    }
                case VIF_CODES.VIF_POWER_100KJPH:
                    {
                        Units = Units.POWER_KJ_h;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 100;
                        break;
                    }
                case VIF_CODES.VIF_POWER_1000KJPH:
                    {
                        Units = Units.POWER_KJ_h;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 1000;
                        break;
                    }
                case VIF_CODES.VIF_POWER_10000KJPH:
                    {
                        Units = Units.POWER_KJ_h;
                        ValueType = ValueTypes.POWER;
                        Multiplier = 10000;
                        break;
                    }
                // Volume flow in L/h from 0.001 to 10000. For example, 150 times the 0.1 factor is
                // 15 in L/h.
                case VIF_CODES.VIF_VOLUME_FLOW_0_001LPH:
                    {
                        Units = Units.VOLUME_FLOW_L_h;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 0.001M;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_0_01LPH:
                    {
                        Units = Units.VOLUME_FLOW_L_h;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 0.01M;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_0_1LPH:
                    {
                        Units = Units.VOLUME_FLOW_L_h;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 0.1M;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_1LPH:
                    {
                        Units = Units.VOLUME_FLOW_L_h;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 1;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_10LPH:
                    {
                        Units = Units.VOLUME_FLOW_L_h;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 10;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_100LPH:
                    {
                        Units = Units.VOLUME_FLOW_L_h;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 100;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_1000LPH:
                    {
                        Units = Units.VOLUME_FLOW_L_h;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 1000;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_10000LPH:
                    {
                        Units = Units.VOLUME_FLOW_L_h;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 10000;
                        break;
                    }
                // The L/min cases start one decade lower, at 0.0001, and end at 1000. For example,
                // 500 times 0.0001 is 0.05 in L/min.
                case VIF_CODES.VIF_VOLUME_FLOW_0_0001LPM:
                    {
                        Units = Units.VOLUME_FLOW_L_min;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 0.0001M;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_0_001LPM:
                    {
                        Units = Units.VOLUME_FLOW_L_min;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 0.001M;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_0_01LPM:
                    {
                        Units = Units.VOLUME_FLOW_L_min;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 0.01M;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_0_1LPM:
                    {
                        Units = Units.VOLUME_FLOW_L_min;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 0.1M;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_1LPM:
                    {
                        Units = Units.VOLUME_FLOW_L_min;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 1;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_10LPM:
                    {
                        Units = Units.VOLUME_FLOW_L_min;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 10;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_100LPM:
                    {
                        Units = Units.VOLUME_FLOW_L_min;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 100;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_1000LPM:
                    {
                        Units = Units.VOLUME_FLOW_L_min;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 1000;
                        break;
                    }
                // Volume flow in mL/s from 0.001 to 10000. All three flow families share ValueType
                // VOLUME_FLOW and differ in Units.
                case VIF_CODES.VIF_VOLUME_FLOW_0_001MLPS:
                    {
                        Units = Units.VOLUME_FLOW_mL_s;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 0.001M;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_0_01MLPS:
                    {
                        Units = Units.VOLUME_FLOW_mL_s;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 0.01M;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_0_1MLPS:
                    {
                        Units = Units.VOLUME_FLOW_mL_s;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 0.1M;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_1MLPS:
                    {
                        Units = Units.VOLUME_FLOW_mL_s;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 1;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_10MLPS:
                    {
                        Units = Units.VOLUME_FLOW_mL_s;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 10;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_100MLPS:
                    {
                        Units = Units.VOLUME_FLOW_mL_s;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 100;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_1000MLPS:
                    {
                        Units = Units.VOLUME_FLOW_mL_s;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 1000;
                        break;
                    }
                case VIF_CODES.VIF_VOLUME_FLOW_10000MLPS:
                    {
                        Units = Units.VOLUME_FLOW_mL_s;
                        ValueType = ValueTypes.VOLUME_FLOW;
                        Multiplier = 10000;
                        break;
                    }
                // Mass flow in kg/h over the eight decades from 0.001 to 10000.
                case VIF_CODES.VIF_MASS_FLOW_0_001KGPH:
                    {
                        Units = Units.MASS_FLOW_kG_h;
                        ValueType = ValueTypes.MASS_FLOW;
                        Multiplier = 0.001M;
                        break;
                    }
                case VIF_CODES.VIF_MASS_FLOW_0_01KGPH:
                    {
                        Units = Units.MASS_FLOW_kG_h;
                        ValueType = ValueTypes.MASS_FLOW;
                        Multiplier = 0.01M;
                        break;
                    }
                case VIF_CODES.VIF_MASS_FLOW_0_1KGPH:
                    {
                        Units = Units.MASS_FLOW_kG_h;
                        ValueType = ValueTypes.MASS_FLOW;
                        Multiplier = 0.1M;
                        break;
                    }
                case VIF_CODES.VIF_MASS_FLOW_1KGPH:
                    {
                        Units = Units.MASS_FLOW_kG_h;
                        ValueType = ValueTypes.MASS_FLOW;
                        Multiplier = 1;
                        break;
                    }
                case VIF_CODES.VIF_MASS_FLOW_10KGPH:
                    {
                        Units = Units.MASS_FLOW_kG_h;
                        ValueType = ValueTypes.MASS_FLOW;
                        Multiplier = 10;
                        break;
                    }
                case VIF_CODES.VIF_MASS_FLOW_100KGPH:
                    {
                        Units = Units.MASS_FLOW_kG_h;
                        ValueType = ValueTypes.MASS_FLOW;
                        Multiplier = 100;
                        break;
                    }
                case VIF_CODES.VIF_MASS_FLOW_1000KGPH:
                    {
                        Units = Units.MASS_FLOW_kG_h;
                        ValueType = ValueTypes.MASS_FLOW;
                        Multiplier = 1000;
                        break;
                    }
                case VIF_CODES.VIF_MASS_FLOW_10000KGPH:
                    {
                        Units = Units.MASS_FLOW_kG_h;
                        ValueType = ValueTypes.MASS_FLOW;
                        Multiplier = 10000;
                        break;
                    }
                // Flow temperature in degrees C, with only four steps from 0.001 to 1. For
                // example, 2155 times 0.01 is 21.55 in C.
                case VIF_CODES.VIF_FLOW_TEMP_0_001C:
                    {
                        Units = Units.TEMP_C;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 0.001M;
                        break;
                    }
                case VIF_CODES.VIF_FLOW_TEMP_0_01C:
                    {
                        Units = Units.TEMP_C;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 0.01M;
                        break;
                    }
                case VIF_CODES.VIF_FLOW_TEMP_0_1C:
                    {
                        Units = Units.TEMP_C;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 0.1M;
                        break;
                    }
                case VIF_CODES.VIF_FLOW_TEMP_1C:
                    {
                        Units = Units.TEMP_C;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 1;
                        break;
                    }
                // Return temperature maps exactly like flow temperature. After decoding, only
                // VIF_CODE separates the two.
                case VIF_CODES.VIF_RETURN_TEMP_0_001C:
                    {
                        Units = Units.TEMP_C;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 0.001M;
                        break;
                    }
                case VIF_CODES.VIF_RETURN_TEMP_0_01C:
                    {
                        Units = Units.TEMP_C;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 0.01M;
                        break;
                    }
                case VIF_CODES.VIF_RETURN_TEMP_0_1C:
                    {
                        Units = Units.TEMP_C;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 0.1M;
                        break;
                    }
                case VIF_CODES.VIF_RETURN_TEMP_1C:
                    {
                        Units = Units.TEMP_C;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 1;
                        break;
                    }
                // Temperature difference is given in mK with factors from 1 to 1000, yet ValueType
                // is TEMP as for absolute temperatures, so Units is what marks it. For example, 25
                // counts under the 10 mK case is 250 mK.
                case VIF_CODES.VIF_TEMP_DIFFERENCE_1MK:
                    {
                        Units = Units.TEMP_mK;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 1;
                        break;
                    }
                case VIF_CODES.VIF_TEMP_DIFFERENCE_10MK:
                    {
                        Units = Units.TEMP_mK;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 10;
                        break;
                    }
                case VIF_CODES.VIF_TEMP_DIFFERENCE_100MK:
                    {
                        Units = Units.TEMP_mK;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 100;
                        break;
                    }
                case VIF_CODES.VIF_TEMP_DIFFERENCE_1000MK:
                    {
                        Units = Units.TEMP_mK;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 1000;
                        break;
                    }
                // External temperature repeats the flow and return temperature mapping in C, from
                // 0.001 to 1.
                case VIF_CODES.VIF_EXTERNAL_TEMP_0_001C:
                    {
                        Units = Units.TEMP_C;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 0.001M;
                        break;
                    }
                case VIF_CODES.VIF_EXTERNAL_TEMP_0_01C:
                    {
                        Units = Units.TEMP_C;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 0.01M;
                        break;
                    }
                case VIF_CODES.VIF_EXTERNAL_TEMP_0_1C:
                    {
                        Units = Units.TEMP_C;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 0.1M;
                        break;
                    }
                case VIF_CODES.VIF_EXTERNAL_TEMP_1C:
                    {
                        Units = Units.TEMP_C;
                        ValueType = ValueTypes.TEMP;
                        Multiplier = 1;
                        break;
                    }
                // Pressure in mBar with factors from 1 to 1000. Under the 1000 case each count is
                // 1000 mBar.
                case VIF_CODES.VIF_PRESSURE_1MBAR:
                    {
                        Units = Units.PRESSURE_mBar;
                        ValueType = ValueTypes.PRESSURE;
                        Multiplier = 1;
                        break;
                    }
                case VIF_CODES.VIF_PRESSURE_10MBAR:
                    {
                        Units = Units.PRESSURE_mBar;
                        ValueType = ValueTypes.PRESSURE;
                        Multiplier = 10;
                        break;
                    }
                case VIF_CODES.VIF_PRESSURE_100MBAR:
                    {
                        Units = Units.PRESSURE_mBar;
                        ValueType = ValueTypes.PRESSURE;
                        Multiplier = 100;
                        break;
                    }
                case VIF_CODES.VIF_PRESSURE_1000MBAR:
                    {
                        Units = Units.PRESSURE_mBar;
                        ValueType = ValueTypes.PRESSURE;
                        Multiplier = 1000;
                        break;
                    }
                // Both date codes set Units and ValueType to DATETIME and set no Multiplier, so it
                // remains 1.
                case VIF_CODES.VIF_DATE_TYPE_G:
                    {
                        Units = Units.DATETIME;
                        ValueType = ValueTypes.DATETIME;
                        break;
                    }
                case VIF_CODES.VIF_TIME_AND_DATE_TYPE_F:
                    {
                        Units = Units.DATETIME;
                        ValueType = ValueTypes.DATETIME;
                        break;
                    }
                // Average duration follows the on-time pattern: the unit carries the scale and the
                // factor stays 1.
                case VIF_CODES.VIF_AVG_DURATION_SEC:
                    {
                        Units = Units.TIME_Seconds;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                case VIF_CODES.VIF_AVG_DURATION_MIN:
                    {
                        Units = Units.TIME_Minutes;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                case VIF_CODES.VIF_AVG_DURATION_HOURS:
                    {
                        Units = Units.TIME_Hours;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                case VIF_CODES.VIF_AVG_DURATION_DAYS:
                    {
                        Units = Units.TIME_Days;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                // Actual duration uses the same units as average duration. Only VIF_CODE tells
                // them apart.
                case VIF_CODES.VIF_ACT_DURATION_SEC:
                    {
                        Units = Units.TIME_Seconds;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                case VIF_CODES.VIF_ACT_DURATION_MIN:
                    {
                        Units = Units.TIME_Minutes;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                case VIF_CODES.VIF_ACT_DURATION_HOURS:
                    {
                        Units = Units.TIME_Hours;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                case VIF_CODES.VIF_ACT_DURATION_DAYS:
                    {
                        Units = Units.TIME_Days;
                        ValueType = ValueTypes.TIMESPAN;
                        break;
                    }
                // A code that matches no case, including any zero-valued code left by the Any,
                // PlainText or ManufacturerSpecific paths, keeps the state the constructor set.
                // That means a factor of 1 and default Units and ValueType.
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds a one-line text for display from the decoded properties. VIFE_COMBINABLE_TYPE is
        /// printed even when no extension set it, in which case the enum default appears.
        /// </summary>
        public override string ToString()
        {
            return $"VIF: {VIF_CODE}, Type:{ValueType}, Units: {Units}, Multiplayer: {Multiplier} - {VIFE_COMBINABLE_TYPE}";
        }
    }
}
