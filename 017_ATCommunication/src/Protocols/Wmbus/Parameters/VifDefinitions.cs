using System;
using System.Linq;

namespace AT.Communication.Protocols.Wmbus.Parameters
{
    /// <summary>
    /// Broad kinds of value information: a primary table code, plain text, a linear extension code,
    /// any, or manufacturer specific.
    /// </summary>
    public enum VifTypes
    {
        Primary,
        PlainText,
        Linear,
        Any,
        ManufacturerSpecific
    }

    /// <summary>
    /// FB and FD become the high byte of the extension entries in VIF_CODES. For example, FD
    /// followed by 0x17 forms 0xFD17, VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC. The codes EF and
    /// FC have no combined entries there.
    /// </summary>
    public enum VifSpecialCodes : byte // Special VIF's definitions
    {
        FirstExtension = 0xFB,   // The VIF codes in this table find next VIFE will be from the first Table of Codes
        SecondExtension = 0xFD,   // The VIF codes in this table find next VIFE will be from the second Table of Codes
        ThirdExtension = 0xEF,   // The VIF codes in this table find next VIFE will be from the third Table of Codes
        VifeExtension = 0xFC     // Following VIFE without change of tarif or storage number>
    };

    /// <summary>
    /// Used when the data field type is DIF_VARIABLE_LENGTH; each value names one encoding of the
    /// variable-length data.
    /// </summary>
    public enum VariableLengthTypes
    {
        LVAR_ASCI = 0x00,           // variable length type: ACSII
        LVAR_POSITIVE_BCD = 0x01,       // variable length type: positive BCD
        LVAR_NEGATIVE_BCD = 0x02,       // variable length type: negative BCD
        LVAR_BINARY_NUMBER_0_15 = 0x03,       // variable length type: Binary Number 0 to 15
        LVAR_BINARY_NUMBER_16_32 = 0x04,      // variable length type: Binary Number 16 MSB to 32 MSB
        LVAR_BINARY_NUMBER_48B = 0x05,      // variable length type: Binary Number 48 MSB
        LVAR_BINARY_NUMBER_64B = 0x06,      // variable length type: Binary Number 64 MSB
        RESERVED = 0x07
    };

    /// <summary>
    /// Primary codes occupy 0x00 to 0x7F. Extension codes are 0xFB00 or 0xFD00 plus the extension
    /// byte, so a single int can hold both kinds without collisions.
    /// </summary>
    public enum VIF_CODES
    {
        /// <summary>
        /// -1 is outside every byte and every FBxx or FDxx value, so it can never match a decoded
        /// code.
        /// </summary>
        VIF_UNKNOWN = -1,

        // Primary Table of Codes Energy
        VIF_ENERGY_0_001WH = 0x00,   // E000nnn => 10^(nnn-3) Wh => 0,001-10000 Wh
        /// <summary>
        /// The low three bits set the decade: 0x03 gives nnn = 3, which is 10^0 Wh = 1 Wh.
        /// </summary>
        VIF_ENERGY_0_01WH = 0x01,   // E000nnn => 10^(nnn-3) Wh => 0,001-10000 Wh
        VIF_ENERGY_0_1WH = 0x02,    // E000nnn => 10^(nnn-3) Wh => 0,001-10000 Wh
        VIF_ENERGY_1WH = 0x03,    // E000nnn => 10^(nnn-3) Wh => 0,001-10000 Wh
        VIF_ENERGY_10WH = 0x04,   // E000nnn => 10^(nnn-3) Wh => 0,001-10000 Wh
        VIF_ENERGY_100WH = 0x05,   // E000nnn => 10^(nnn-3) Wh => 0,001-10000 Wh
        VIF_ENERGY_1000WH = 0x06,   // E000nnn => 10^(nnn-3) Wh => 0,001-10000 Wh
        VIF_ENERGY_10000WH = 0x07,   // E000nnn => 10^(nnn-3) Wh => 0,001-10000 Wh

        // Primary Table of Codes Energy
        VIF_ENERGY_0_001KJ = 0x08,   // E001nnn => 10^(nnn) kJ => 0,001-10000 kJ
        /// <summary>
        /// The member name gives the step: 0x0B is nnn = 3, which is 1 kJ, the same offset as the
        /// Wh block.
        /// </summary>
        VIF_ENERGY_0_01KJ = 0x09,   // E001nnn => 10^(nnn) kJ => 0,001-10000 kJ
        VIF_ENERGY_0_1KJ = 0x0A,    // E001nnn => 10^(nnn) kJ => 0,001-10000 kJ
        VIF_ENERGY_1KJ = 0x0B,    // E001nnn => 10^(nnn) kJ => 0,001-10000 kJ
        VIF_ENERGY_10KJ = 0x0C,   // E001nnn => 10^(nnn) kJ => 0,001-10000 kJ
        VIF_ENERGY_100KJ = 0x0D,   // E001nnn => 10^(nnn) kJ => 0,001-10000 kJ
        VIF_ENERGY_1000KJ = 0x0E,   // E001nnn => 10^(nnn) kJ => 0,001-10000 kJ
        VIF_ENERGY_10000KJ = 0x0F,  // E001nnn => 10^(nnn) kJ => 0,001-10000 kJ

        // Primary Table of Codes - Volume
        VIF_VOLUME_0_001L = 0x10, // V000nnn => 10^(nnn-6) m3 => 0,001 l to 10000 l
        /// <summary>
        /// 0x13 gives nnn = 3, so 10^(3-6) m3 = 0.001 m3 = 1 l.
        /// </summary>
        VIF_VOLUME_0_01L = 0x11, // V000nnn => 10^(nnn-6) m3 => 0,001 l to 10000 l
        VIF_VOLUME_0_1L = 0x12, // V000nnn => 10^(nnn-6) m3 => 0,001 l to 10000 l
        VIF_VOLUME_1L = 0x13, // V000nnn => 10^(nnn-6) m3 => 0,001 l to 10000 l
        VIF_VOLUME_10L = 0x14,  // V000nnn => 10^(nnn-6) m3 => 0,001 l to 10000 l
        VIF_VOLUME_100L = 0x15,  // V000nnn => 10^(nnn-6) m3 => 0,001 l to 10000 l
        VIF_VOLUME_1000L = 0x16,  // V000nnn => 10^(nnn-6) m3 => 0,001 l to 10000 l
        VIF_VOLUME_10000L = 0x17,  // V000nnn => 10^(nnn-6) m3 => 0,001 l to 10000 l

        // Primary Table of Codes - Mass
        VIF_MASS_0_001KG = 0x18, // M000nnn => kg 10^(nnn-3)kg 0,001kg to 10000kg
        VIF_MASS_0_01KG = 0x19, // M000nnn => kg 10^(nnn-3)kg 0,001kg to 10000kg
        VIF_MASS_0_1KG = 0x1A,  // M000nnn => kg 10^(nnn-3)kg 0,001kg to 10000kg
        VIF_MASS_1KG = 0x1B,  // M000nnn => kg 10^(nnn-3)kg 0,001kg to 10000kg
        VIF_MASS_10KG = 0x1C, // M000nnn => kg 10^(nnn-3)kg 0,001kg to 10000kg
        VIF_MASS_100KG = 0x1D, // M000nnn => kg 10^(nnn-3)kg 0,001kg to 10000kg
        VIF_MASS_1000KG = 0x1E, // M000nnn => kg 10^(nnn-3)kg 0,001kg to 10000kg
        VIF_MASS_10000KG = 0x1F, // M000nnn => kg 10^(nnn-3)kg 0,001kg to 10000kg

        // Primary Table of Codes - On time
        VIF_ON_TIME_SEC = 0x20, // T00000nn => sec, min, hours, days
        /// <summary>
        /// The low two bits pick the unit: 0 is seconds, 1 minutes, 2 hours and 3 days.
        /// </summary>
        VIF_ON_TIME_MIN = 0x21, // T00000nn => sec, min, hours, days
        VIF_ON_TIME_HOURS = 0x22, // T00000nn => sec, min, hours, days
        VIF_ON_TIME_DAYS = 0x23, // T00000nn => sec, min, hours, days

        // Primary Table of Codes - Operating time
        VIF_OPERATING_TIME_SEC = 0x24, // T00001nn => sec, min, hours, days
        VIF_OPERATING_TIME_MIN = 0x25, // T00001nn => sec, min, hours, days
        VIF_OPERATING_TIME_HOURS = 0x26, // T00001nn => sec, min, hours, days
        VIF_OPERATING_TIME_DAYS = 0x27, // T00001nn => sec, min, hours, days

        // Primary Table of Codes - Power
        VIF_POWER_0_001W = 0x28, // P000nnnn => 10^(nnn-3) W => 0,001-10000 W
        VIF_POWER_0_01W = 0x29, // P000nnnn => 10^(nnn-3) W => 0,001-10000 W
        VIF_POWER_0_1W = 0x2A,  // P000nnnn => 10^(nnn-3) W => 0,001-10000 W
        VIF_POWER_1W = 0x2B,  // P000nnnn => 10^(nnn-3) W => 0,001-10000 W
        VIF_POWER_10W = 0x2C, // P000nnnn => 10^(nnn-3) W => 0,001-10000 W
        VIF_POWER_100W = 0x2D, // P000nnnn => 10^(nnn-3) W => 0,001-10000 W
        VIF_POWER_1000W = 0x2E, // P000nnnn => 10^(nnn-3) W => 0,001-10000 W
        VIF_POWER_10000W = 0x2F, // P000nnnn => 10^(nnn-3) W => 0,001-10000 W

        // Primary Table of Codes - Power
        VIF_POWER_0_001KJPH = 0x30,  // P001nnnn => 10^(nnn-3) kJ/h => 0,001-10000 kJ/h
        VIF_POWER_0_01KJPH = 0x31,  // P001nnnn => 10^(nnn-3) kJ/h => 0,001-10000 kJ/h
        VIF_POWER_0_1KJPH = 0x32,  // P001nnnn => 10^(nnn-3) kJ/h => 0,001-10000 kJ/h
        VIF_POWER_1KJPH = 0x33,  // P001nnnn => 10^(nnn-3) kJ/h => 0,001-10000 kJ/h
        VIF_POWER_10KJPH = 0x34,  // P001nnnn => 10^(nnn-3) kJ/h => 0,001-10000 kJ/h
        VIF_POWER_100KJPH = 0x35,  // P001nnnn => 10^(nnn-3) kJ/h => 0,001-10000 kJ/h
        VIF_POWER_1000KJPH = 0x36,  // P001nnnn => 10^(nnn-3) kJ/h => 0,001-10000 kJ/h
        VIF_POWER_10000KJPH = 0x37,  // P001nnnn => 10^(nnn-3) kJ/h => 0,001-10000 kJ/h

        // Primary Table of Codes - Volume Flow
        VIF_VOLUME_FLOW_0_001LPH = 0x38, // P010nnnn => 10^(nnn-6) m3/h => 0,001 l/h to 10000 l/h
        VIF_VOLUME_FLOW_0_01LPH = 0x39, // P010nnnn => 10^(nnn-6) m3/h => 0,001 l/h to 10000 l/h
        VIF_VOLUME_FLOW_0_1LPH = 0x3A, // P010nnnn => 10^(nnn-6) m3/h => 0,001 l/h to 10000 l/h
        VIF_VOLUME_FLOW_1LPH = 0x3B, // P010nnnn => 10^(nnn-6) m3/h => 0,001 l/h to 10000 l/h
        VIF_VOLUME_FLOW_10LPH = 0x3C, // P010nnnn => 10^(nnn-6) m3/h => 0,001 l/h to 10000 l/h
        VIF_VOLUME_FLOW_100LPH = 0x3D, // P010nnnn => 10^(nnn-6) m3/h => 0,001 l/h to 10000 l/h
        VIF_VOLUME_FLOW_1000LPH = 0x3E, // P010nnnn => 10^(nnn-6) m3/h => 0,001 l/h to 10000 l/h
        VIF_VOLUME_FLOW_10000LPH = 0x3F,  // P010nnnn => 10^(nnn-6) m3/h => 0,001 l/h to 10000 l/h

        // Primary Table of Codes - Volume Flow ext.
        VIF_VOLUME_FLOW_0_0001LPM = 0x40,  // P011nnnn => 10^(nnn-7) m3/min => 0,0001 l/min to 1000 l/min
        /// <summary>
        /// 0x44 gives nnn = 4, so 10^(4-7) m3/min = 1 l/min.
        /// </summary>
        VIF_VOLUME_FLOW_0_001LPM = 0x41,  // P011nnnn => 10^(nnn-7) m3/min => 0,0001 l/min to 1000 l/min
        VIF_VOLUME_FLOW_0_01LPM = 0x42,  // P011nnnn => 10^(nnn-7) m3/min => 0,0001 l/min to 1000 l/min
        VIF_VOLUME_FLOW_0_1LPM = 0x43,  // P011nnnn => 10^(nnn-7) m3/min => 0,0001 l/min to 1000 l/min
        VIF_VOLUME_FLOW_1LPM = 0x44,  // P011nnnn => 10^(nnn-7) m3/min => 0,0001 l/min to 1000 l/min
        VIF_VOLUME_FLOW_10LPM = 0x45,  // P011nnnn => 10^(nnn-7) m3/min => 0,0001 l/min to 1000 l/min
        VIF_VOLUME_FLOW_100LPM = 0x46,  // P011nnnn => 10^(nnn-7) m3/min => 0,0001 l/min to 1000 l/min
        VIF_VOLUME_FLOW_1000LPM = 0x47,  // P011nnnn => 10^(nnn-7) m3/min => 0,0001 l/min to 1000 l/min

        // Primary Table of Codes - Volume Flow ext.
        VIF_VOLUME_FLOW_0_001MLPS = 0x48, // P100nnnn => 10^(nnn-9) m3/s => 0,001 ml/s to 10000 ml/s
        /// <summary>
        /// 0x4B gives nnn = 3, so 10^(3-9) m3/s = 1 ml/s.
        /// </summary>
        VIF_VOLUME_FLOW_0_01MLPS = 0x49, // P100nnnn => 10^(nnn-9) m3/s => 0,001 ml/s to 10000 ml/s
        VIF_VOLUME_FLOW_0_1MLPS = 0x4A, // P100nnnn => 10^(nnn-9) m3/s => 0,001 ml/s to 10000 ml/s
        VIF_VOLUME_FLOW_1MLPS = 0x4B, // P100nnnn => 10^(nnn-9) m3/s => 0,001 ml/s to 10000 ml/s
        VIF_VOLUME_FLOW_10MLPS = 0x4C, // P100nnnn => 10^(nnn-9) m3/s => 0,001 ml/s to 10000 ml/s
        VIF_VOLUME_FLOW_100MLPS = 0x4D, // P100nnnn => 10^(nnn-9) m3/s => 0,001 ml/s to 10000 ml/s
        VIF_VOLUME_FLOW_1000MLPS = 0x4E, // P100nnnn => 10^(nnn-9) m3/s => 0,001 ml/s to 10000 ml/s
        VIF_VOLUME_FLOW_10000MLPS = 0x4F, // P100nnnn => 10^(nnn-9) m3/s => 0,001 ml/s to 10000 ml/s

        // Primary Table of Codes - Mass flow
        VIF_MASS_FLOW_0_001KGPH = 0x50, // P1010nnn => 10^(nnn-3) kg/h => 0,001 kg/h to 10000 kg/h
        VIF_MASS_FLOW_0_01KGPH = 0x51, // P1010nnn => 10^(nnn-3) kg/h => 0,001 kg/h to 10000 kg/h
        VIF_MASS_FLOW_0_1KGPH = 0x52, // P1010nnn => 10^(nnn-3) kg/h => 0,001 kg/h to 10000 kg/h
        VIF_MASS_FLOW_1KGPH = 0x53, // P1010nnn => 10^(nnn-3) kg/h => 0,001 kg/h to 10000 kg/h
        VIF_MASS_FLOW_10KGPH = 0x54, // P1010nnn => 10^(nnn-3) kg/h => 0,001 kg/h to 10000 kg/h
        VIF_MASS_FLOW_100KGPH = 0x55, // P1010nnn => 10^(nnn-3) kg/h => 0,001 kg/h to 10000 kg/h
        VIF_MASS_FLOW_1000KGPH = 0x56, // P1010nnn => 10^(nnn-3) kg/h => 0,001 kg/h to 10000 kg/h
        VIF_MASS_FLOW_10000KGPH = 0x57, // P1010nnn => 10^(nnn-3) kg/h => 0,001 kg/h to 10000 kg/h

        // Primary Table of Code - flow temperature
        VIF_FLOW_TEMP_0_001C = 0x58,	// P101nnnn => 10^(nnn-3) °C => 0,001 °C to 10000 °C
        /// <summary>
        /// Only two exponent bits are used here, so four codes span 0.001 °C to 1 °C. The same
        /// holds for the next three temperature blocks.
        /// </summary>
        VIF_FLOW_TEMP_0_01C = 0x59,	// P101nnnn => 10^(nnn-3) °C => 0,001 °C to 10000 °C
        VIF_FLOW_TEMP_0_1C = 0x5A,	    // P101nnnn => 10^(nnn-3) °C => 0,001 °C to 10000 °C
        VIF_FLOW_TEMP_1C = 0x5B,	// P101nnnn => 10^(nnn-3) °C => 0,001 °C to 10000 °C

        // Primary Table of Codes - return temperature
        VIF_RETURN_TEMP_0_001C = 0x5C,   // P110nnnn => 10^(nnn-3) °C => 0,001 °C to 10000 °C
        VIF_RETURN_TEMP_0_01C = 0x5D,   // P110nnnn => 10^(nnn-3) °C => 0,001 °C to 10000 °C
        VIF_RETURN_TEMP_0_1C = 0x5E,   // P110nnnn => 10^(nnn-3) °C => 0,001 °C to 10000 °C
        VIF_RETURN_TEMP_1C = 0x5F,   // P110nnnn => 10^(nnn-3) °C => 0,001 °C to 10000 °C

        // Primary Tabel of Code - temperature difference
        VIF_TEMP_DIFFERENCE_1MK = 0x60,  // P110nnnn => 10^(nnn-3) K => 0,001 °C to 10000 °C
        /// <summary>
        /// The steps are in millikelvin, from 1 mK at 0x60 to 1000 mK at 0x63.
        /// </summary>
        VIF_TEMP_DIFFERENCE_10MK = 0x61,  // P110nnnn => 10^(nnn-3) K => 0,001 °C to 10000 °C
        VIF_TEMP_DIFFERENCE_100MK = 0x62,  // P110nnnn => 10^(nnn-3) K => 0,001 °C to 10000 °C
        VIF_TEMP_DIFFERENCE_1000MK = 0x63,  // P110nnnn => 10^(nnn-3) K => 0,001 °C to 10000 °C

        // Primary Table of Code - External temperature
        VIF_EXTERNAL_TEMP_0_001C = 0x64, // P1101nnn => 10^(nnn-3) °C => 0,001 °C to 10000 °C
        VIF_EXTERNAL_TEMP_0_01C = 0x65, // P1101nnn => 10^(nnn-3) °C => 0,001 °C to 10000 °C
        VIF_EXTERNAL_TEMP_0_1C = 0x66, // P1101nnn => 10^(nnn-3) °C => 0,001 °C to 10000 °C
        VIF_EXTERNAL_TEMP_1C = 0x67, // P1101nnn => 10^(nnn-3) °C => 0,001 °C to 10000 °C

        // Primary Table of Codes - Pressure
        VIF_PRESSURE_1MBAR = 0x68,   // P1110nnn => 10^(nnn-3) bar = 1 mbar to 10000 mbar
        /// <summary>
        /// 0x68 is 1 mbar and each following code multiplies the step by ten.
        /// </summary>
        VIF_PRESSURE_10MBAR = 0x69,   // P1110nnn => 10^(nnn-3) bar = 1 mbar to 10000 mbar
        VIF_PRESSURE_100MBAR = 0x6A,   // P1110nnn => 10^(nnn-3) bar = 1 mbar to 10000 mbar
        VIF_PRESSURE_1000MBAR = 0x6B,   // P1110nnn => 10^(nnn-3) bar = 1 mbar to 10000 mbar

        /// <summary>
        /// The date or time layout depends on the DIF data length, not on the VIF alone.
        /// </summary>
        VIF_DATE_TYPE_G = 0x6C, // Type G = Date (date or storage no. for billing)
        VIF_TIME_AND_DATE_TYPE_F_J_I = 0x6D, // Date and time: Types F / J / I (depending on DIF field
        VIF_UNITS_FOR_HCA = 0x6E, // Dimensionless

        // AVG Duration
        VIF_AVG_DURATION_SEC = 0x70, // D00000nn => sec, min, hours, days
        VIF_AVG_DURATION_MIN = 0x71, // D00000nn => sec, min, hours, days
        VIF_AVG_DURATION_HOURS = 0x72, // D00000nn => sec, min, hours, days
        VIF_AVG_DURATION_DAYS = 0x73, // D00000nn => sec, min, hours, days

        // ACT Duration
        VIF_ACT_DURATION_SEC = 0x74, // D00001nn => sec, min, hours, days
        VIF_ACT_DURATION_MIN = 0x75, // D00001nn => sec, min, hours, days
        VIF_ACT_DURATION_HOURS = 0x76, // D00001nn => sec, min, hours, days
        VIF_ACT_DURATION_DAYS = 0x77, // D00001nn => sec, min, hours, days

        // Codes continue
        VIF_FABRICATION_NO = 0x78,
        /// <summary>
        /// 0x7B and 0x7D are not listed, so a primary byte with those values has no member.
        /// </summary>
        VIF_ENH_IDENTIFICATION = 0x79,
        VIF_BUS_ADDRESS = 0x7A,
        /// <summary>
        /// 0x7C means the unit text follows in the data as a string.
        /// </summary>
        VIF_IN_FOLLOWING_STRING = 0x7C,
        VIF_ANY = 0x7E,
        VIF_MANUFACTURER_SPECIFIC = 0x7F,


        //------------------------------------------------
        // Secondary First Extension Table
        //-------------------------------------------------

        // AlternateTable of Codes - VIF_FB_ENERGY_0_1MWH
        VIF_FB_ENERGY_0_1MWH = 0xFB00, // EF00+nn => 10^(nn-1) MWh
        /// <summary>
        /// 0xFB00 + 0x01 gives 10^(1-1) MWh = 1 MWh.
        /// </summary>
        VIF_FB_ENERGY_1MWH = 0xFB01, // EF00+nn => 10^(nn-1) MWh

        // AlternateTable of Codes - VIF_FB_REACTIVE_ENERGY_1KVARH
        VIF_FB_REACTIVE_ENERGY_1KVARH = 0xFB02, // EF00+nn => 10^(nn+2) kVARh
        /// <summary>
        /// Starts at 1 kVARh, so 0xFB03 gives 10^(1+2) VARh-step... in kVARh the step is 10 kVARh.
        /// </summary>
        VIF_FB_REACTIVE_ENERGY_10KVARH = 0xFB03, // EF00+nn => 10^(nn+2) kVARh

        // AlternateTable of Codes - VIF_FB_APPARENT_ENERGY_1KVAH
        VIF_FB_APPARENT_ENERGY_1KVAH = 0xFB04, // EF00+nn => 10^(nn+2) kVAh
        VIF_FB_APPARENT_ENERGY_10KVAH = 0xFB05, // EF00+nn => 10^(nn+2) kVAh

        // AlternateTable of Codes - VIF_FB_ENERGY_0_1GJ
        VIF_FB_ENERGY_0_1GJ = 0xFB08, // EF01+nn => 10^(nn-1) GJ
        VIF_FB_ENERGY_1GJ = 0xFB09, // EF01+nn => 10^(nn-1) GJ

        // AlternateTable of Codes - VIF_FB_ENERGY_0_1MCAL
        VIF_FB_ENERGY_0_1MCAL = 0xFB0C, // EF02+nn => 10^(nn-1) Mcal
        VIF_FB_ENERGY_1MCAL = 0xFB0D, // EF02+nn => 10^(nn-1) Mcal
        VIF_FB_ENERGY_10MCAL = 0xFB0E, // EF02+nn => 10^(nn-1) Mcal
        VIF_FB_ENERGY_100MCAL = 0xFB0F, // EF02+nn => 10^(nn-1) Mcal

        // AlternateTable of Codes - VIF_FB_VOLUME_100M3
        VIF_FB_VOLUME_100M3 = 0xFB10, // EF03+nn => 10^(nn+2) m3
        /// <summary>
        /// 0xFB11 gives 10^(1+2) m3 = 1000 m3.
        /// </summary>
        VIF_FB_VOLUME_1000M3 = 0xFB11, // EF03+nn => 10^(nn+2) m3

        // AlternateTable of Codes - VIF_FB_REACTIVE_POWER_0_001KVAR
        VIF_FB_REACTIVE_POWER_0_001KVAR = 0xFB14, // EF04+nn => 10^(nn-3) kVAR
        VIF_FB_REACTIVE_POWER_0_01KVAR = 0xFB15, // EF04+nn => 10^(nn-3) kVAR
        VIF_FB_REACTIVE_POWER_0_1KVAR = 0xFB16, // EF04+nn => 10^(nn-3) kVAR
        VIF_FB_REACTIVE_POWER_1KVAR = 0xFB17, // EF04+nn => 10^(nn-3) kVAR

        // AlternateTable of Codes - VIF_FB_MASS_100T
        VIF_FB_MASS_100T = 0xFB18, // EF05+nn
        VIF_FB_MASS_1000T = 0xFB19, // EF05+nn

        // AlternateTable of Codes - VIF_FB_RELATIVE_HUMIDITY_0_1PRECENT
        VIF_FB_RELATIVE_HUMIDITY_0_1PRECENT = 0xFB1A, // EF06
        VIF_FB_RELATIVE_HUMIDITY_1PRECENT = 0xFB1B, // EF06

        // AlternateTable of Codes - VIF_FB_VOLUME_0_1FEET3
        VIF_FB_VOLUME_1FEET3 = 0xFB20, // EF08 => 10^(nnnnnn -1) US gal = 0,1 US gal to 100 Mio. US gal
        /// <summary>
        /// The member names give the steps. These two codes sit at 0x20 and 0x21 of the FB table.
        /// </summary>
        VIF_FB_VOLUME_0_1FEET3 = 0xFB21, // EF08 => 10^(nnnnnn -1) US gal = 0,1 US gal to 100 Mio. US gal

        // AlternateTable of Codes - VIF_FB_POWER_0_1MW
        VIF_FB_POWER_0_1MW = 0xFB28, // EF10+nn => 10^(nn-1) MW
        /// <summary>
        /// 0xFB29 gives 10^(1-1) MW = 1 MW.
        /// </summary>
        VIF_FB_POWER_1MW = 0xFB29, // EF10+nn => 10^(nn-1) MW

        // AlternateTable of Codes - VIF_FB_PHASE_UTOU_0_1DEGREE
        VIF_FB_PHASE_UTOU_0_1DEGREE = 0xFB2A, // EF11 => 10^(nnnn-1) 0,0062°
        VIF_FB_PHASE_UTOI_0_1DEGREE = 0xFB2B, // EF11 => 10^(nnnn-1) 0,0062°

        // AlternateTable of Codes - VIF_FB_FREQUENCY_0_001HZ
        VIF_FB_FREQUENCY_0_001HZ = 0xFB2C, // EF12
        VIF_FB_FREQUENCY_0_01HZ = 0xFB2D, // EF12
        VIF_FB_FREQUENCY_0_1HZ = 0xFB2E, // EF12
        VIF_FB_FREQUENCY_1HZ = 0xFB2F, // EF12

        // AlternateTable of Codes - VIF_FB_POWER_0_1GJPH
        VIF_FB_POWER_0_1GJPH = 0xFB30, // EF13+nn => 10^(nn) GJ/h
        /// <summary>
        /// Per the member names, 0xFB30 is 0.1 GJ/h and 0xFB31 is 1 GJ/h.
        /// </summary>
        VIF_FB_POWER_1GJPH = 0xFB31, // EF13+nn => 10^(nn) GJ/h

        // AlternateTable of Codes - VIF_FB_APPARENT_POWER_0_001KVA
        VIF_FB_APPARENT_POWER_0_001KVA = 0xFB34, // EF14
        VIF_FB_APPARENT_POWER_0_01KVA = 0xFB35, // EF14
        VIF_FB_APPARENT_POWER_0_1KVA = 0xFB36, // EF14
        VIF_FB_APPARENT_POWER_1KVA = 0xFB37, // EF14

        // AlternateTable of Codes - VIF_FB_COLD_WARM_TEMP_LIMIT_0_001CELSIUS
        VIF_FB_COLD_WARM_TEMP_LIMIT_0_001CELSIUS = 0xFB74, // EF1C
        /// <summary>
        /// The FB table jumps from 0x37 to 0x74; codes in between have no member.
        /// </summary>
        VIF_FB_COLD_WARM_TEMP_LIMIT_0_01CELSIUS = 0xFB75, // EF1C
        VIF_FB_COLD_WARM_TEMP_LIMIT_0_1CELSIUS = 0xFB76, // EF1C
        VIF_FB_COLD_WARM_TEMP_LIMIT_1CELSIUS = 0xFB77, // EF1C

        // AlternateTable of Codes - VIF_FB_CUM_MAX_OF_ACTIVE_POWER_0_001W
        VIF_FB_CUM_MAX_OF_ACTIVE_POWER_0_001W = 0xFB78, // EF1D
        VIF_FB_CUM_MAX_OF_ACTIVE_POWER_0_01W = 0xFB79, // EF1D
        VIF_FB_CUM_MAX_OF_ACTIVE_POWER_0_1W = 0xFB7A, // EF1D
        VIF_FB_CUM_MAX_OF_ACTIVE_POWER_1W = 0xFB7B, // EF1D
        VIF_FB_CUM_MAX_OF_ACTIVE_POWER_10W = 0xFB7C, // EF1D
        VIF_FB_CUM_MAX_OF_ACTIVE_POWER_100W = 0xFB7D, // EF1D
        VIF_FB_CUM_MAX_OF_ACTIVE_POWER_1000W = 0xFB7E, // EF1D
        VIF_FB_CUM_MAX_OF_ACTIVE_POWER_10000W = 0xFB7F, // EF1D


        //------------------------------------------------
        // Alternate Second Table of Codes
        //-------------------------------------------------

        // AlternateTable of Codes - VIF_FD_CREDIT_0_001_LOCAL_CURRENCY_UNIT
        VIF_FD_CREDIT_0_001_LOCAL_CURRENCY_UNIT = 0xFD00, // EF00
        /// <summary>
        /// Credit uses the low two bits as the decade, from 0.001 at 0xFD00 to 1 currency unit at
        /// 0xFD03. Debit repeats this pattern from 0xFD04.
        /// </summary>
        VIF_FD_CREDIT_0_01_LOCAL_CURRENCY_UNIT = 0xFD01, // EF00
        VIF_FD_CREDIT_0_1_LOCAL_CURRENCY_UNIT = 0xFD02, // EF00
        VIF_FD_CREDIT_1_LOCAL_CURRENCY_UNIT = 0xFD03, // EF00
        VIF_FD_DEBIT_0_001_LOCAL_CURRENCY_UNIT = 0xFD04, // EF04
        VIF_FD_DEBIT_0_01_LOCAL_CURRENCY_UNIT = 0xFD05, // EF04
        VIF_FD_DEBIT_0_1_LOCAL_CURRENCY_UNIT = 0xFD06, // EF04
        VIF_FD_DEBIT_1_LOCAL_CURRENCY_UNIT = 0xFD07, // EF04

        VIF_FD_UNIQUE_MESSAGE_IDENTIFICATION = 0xFD08, // EF08
        VIF_FD_DEVICE_TYPE = 0xFD09, // EF09
        VIF_FD_MANUFACTURER = 0xFD0A, // EF0A
        VIF_FD_PARAMETER_SET_IDENTIFICATION = 0xFD0B, // EF0B
        VIF_FD_MODEL_VERSION = 0xFD0C, // EF0C
        VIF_FD_HARDWARE_VERSION_NUMBER = 0xFD0D, // EF0D
        VIF_FD_HARDWARE_METROLOGY_FRIMWARE_VERSION_NUMBER = 0xFD0E, // EF0E
        VIF_FD_OTHER_SOFTWARE_VERSION_NUMBER = 0xFD0F, // EF0F
        VIF_FD_CUSTOMER_LOCATION = 0xFD10, // EF10
        VIF_FD_CUSTOMER = 0xFD11, // EF11

        VIF_FD_ACCESS_CODE_USER = 0xFD12, // EF12
        VIF_FD_ACCESS_CODE_OPERATOR = 0xFD13, // EF13
        VIF_FD_ACCESS_CODE_SYSTEM_OPERATOR = 0xFD14, // EF14
        VIF_FD_ACCESS_CODE_DEVELOPER = 0xFD15, // EF15

        VIF_FD_PASSWORD = 0xFD16, // EF16
        VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC = 0xFD17, // EF17
        VIF_FD_ERROR_MASK = 0xFD18, // EF18
        VIF_FD_SECURITY_KEY = 0xFD19, // EF19
        VIF_FD_DIGITAL_OUTPUT_BINARY = 0xFD1A, // EF1A
        VIF_FD_DIGITAL_INPUT_BINARY = 0xFD1B, // EF1B
        VIF_FD_BAUD_RATE = 0xFD1C, // EF1C
        VIF_FD_RESPONSE_DELATY_TIME = 0xFD1D, // EF1D
        VIF_FD_RETRY = 0xFD1E, // EF1E
        VIF_FD_REMOTE_CONTROL = 0xFD1F, // EF1F
        VIF_FD_FIRST_STORAGE_NO_FOR_CYCLIC_STORAGE = 0xFD20, // EF20
        VIF_FD_LAST_STORAGE_NO_FOR_CYCLIC_STORAGE = 0xFD21, // EF21
        VIF_FD_SIZE_OF_STORAGE_BLOCK = 0xFD22, // EF22
        /// <summary>
        /// 0xFD23 is not listed.
        /// </summary>
        VIF_FD_SORAGE_INTERVAL_SEC = 0xFD24, // EF24
        VIF_FD_SORAGE_INTEAL_MIN = 0xFD25, // EF25
        VIF_FD_SORAGE_INTERVAL_HOURS = 0xFD26, // EF26
        VIF_FD_SORAGE_INTERVAL_DAYS = 0xFD27, // EF27
        VIF_FD_SORAGE_INTERVAL_MONTHS = 0xFD28, // EF28
        VIF_FD_SORAGE_INTERVAL_YEARS = 0xFD29, // EF29

        VIF_FD_OPERATOR_SPECIFIC_DATA = 0xFD2A, // EF2A
        VIF_FD_TIME_POINT_SECONDS = 0xFD2B, // EF2B

        VIF_FD_DURATION_SINCE_LAST_READOUT_SEC = 0xFD2C, // EF2C
        VIF_FD_DURATION_SINCE_LAST_READOUT_MIN = 0xFD2D, // EF2D
        VIF_FD_DURATION_SINCE_LAST_READOUT_HOURS = 0xFD2E, // EF2E
        VIF_FD_DURATION_SINCE_LAST_READOUT_DAYS = 0xFD2F, // EF2F

        VIF_FD_START_DATE_TIME_OF_TARIFF = 0xFD30, // EF30
        VIF_FD_DURATION_OF_TARIFF_MIN = 0xFD31, // EF31
        VIF_FD_DURATION_OF_TARIFF_HOURS = 0xFD32, // EF32
        VIF_FD_DURATION_OF_TARIFF_DAYS = 0xFD33, // EF33

        VIF_FD_PERIOD_OF_TARIFF_SEC = 0xFD34, // EF34
        VIF_FD_PERIOD_OF_TARIFF_MIN = 0xFD35, // EF35
        VIF_FD_PERIOD_OF_TARIFF_HOURS = 0xFD36, // EF36
        VIF_FD_PERIOD_OF_TARIFF_DAYS = 0xFD37, // EF37
        VIF_FD_PERIOD_OF_TARIFF_MONTHS = 0xFD38, // EF38
        VIF_FD_PERIOD_OF_TARIFF_YEARS = 0xFD39, // EF39

        VIF_FD_DIMENSIONLESS_NO_VIF = 0xFD3A, // EF3A
        VIF_FD_DATA_CONTAINER_OF_WIRELESS_MBUS = 0xFD3B, // EF3B

        VIF_FD_PERIOD_OF_NOMINAL_DATA_TRANSMISSIONS_SEC = 0xFD3C, // EF3C
        VIF_FD_PERIOD_OF_NOMINAL_DATA_TRANSMISSIONS_MIN = 0xFD3D, // EF3D
        VIF_FD_PERIOD_OF_NOMINAL_DATA_TRANSMISSIONS_HOURS = 0xFD3E, // EF3E
        VIF_FD_PERIOD_OF_NOMINAL_DATA_TRANSMISSIONS_DAYS = 0xFD3F, // EF3F

        /// <summary>
        /// The low four bits set the decade: 0xFD49 is nnnn = 9, which is 1 V, so the step is
        /// 10^(nnnn-9) V.
        /// </summary>
        VIF_FD_VOLTAGE_0_000000001V = 0xFD40, // EF40+nnn
        VIF_FD_VOLTAGE_0_00000001V = 0xFD41, // EF40+nnn
        VIF_FD_VOLTAGE_0_0000001V = 0xFD42, // EF40+nnn
        VIF_FD_VOLTAGE_0_000001V = 0xFD43, // EF40+nnn
        VIF_FD_VOLTAGE_0_00001V = 0xFD44, // EF40+nnn
        VIF_FD_VOLTAGE_0_0001V = 0xFD45, // EF40+nnn
        VIF_FD_VOLTAGE_0_001V = 0xFD46, // EF40+nnn
        VIF_FD_VOLTAGE_0_01V = 0xFD47, // EF40+nnn
        VIF_FD_VOLTAGE_0_1V = 0xFD48, // EF40+nnn
        VIF_FD_VOLTAGE_1V = 0xFD49, // EF40+nnn
        VIF_FD_VOLTAGE_10V = 0xFD4A, // EF40+nnn
        VIF_FD_VOLTAGE_100V = 0xFD4B, // EF40+nnn
        VIF_FD_VOLTAGE_1000V = 0xFD4C, // EF40+nnn
        VIF_FD_VOLTAGE_10000V = 0xFD4D, // EF40+nnn
        VIF_FD_VOLTAGE_100000V = 0xFD4E, // EF40+nnn
        VIF_FD_VOLTAGE_1000000V = 0xFD4F, // EF40+nnn

        /// <summary>
        /// The step is 10^(nnnn-12) A: 0xFD5C is nnnn = 12, which is 1 A.
        /// </summary>
        VIF_FD_CURRENT_0_000000000001A = 0xFD50, // EF50+nnn
        VIF_FD_CURRENT_0_00000000001A = 0xFD51, // EF50+nnn
        VIF_FD_CURRENT_0_0000000001A = 0xFD52, // EF50+nnn
        VIF_FD_CURRENT_0_000000001A = 0xFD53, // EF50+nnn
        VIF_FD_CURRENT_0_00000001A = 0xFD54, // EF50+nnn
        VIF_FD_CURRENT_0_0000001A = 0xFD55, // EF50+nnn
        VIF_FD_CURRENT_0_000001A = 0xFD56, // EF50+nnn
        VIF_FD_CURRENT_0_00001A = 0xFD57, // EF50+nnn
        VIF_FD_CURRENT_0_0001A = 0xFD58, // EF50+nnn
        VIF_FD_CURRENT_0_001A = 0xFD59, // EF50+nnn
        VIF_FD_CURRENT_0_01A = 0xFD5A, // EF50+nnn
        VIF_FD_CURRENT_0_1A = 0xFD5B, // EF50+nnn
        VIF_FD_CURRENT_1A = 0xFD5C, // EF50+nnn
        VIF_FD_CURRENT_10A = 0xFD5D, // EF50+nnn
        VIF_FD_CURRENT_100A = 0xFD5E, // EF50+nnn
        VIF_FD_CURRENT_1000A = 0xFD5F, // EF50+nnn

        VIF_FD_RESET_COUNTER = 0xFD60, // EF60
        VIF_FD_CUMULATION_COUNTER = 0xFD61, // EF61
        VIF_FD_CONTROL_SIGNAL = 0xFD62, // EF62
        VIF_FD_DAY_OF_WEEK = 0xFD63, // EF63
        VIF_FD_WEEK_NUMBER = 0xFD64, // EF64
        VIF_FD_TIME_POINT_OF_DAY_CHANGE = 0xFD65, // EF65
        VIF_FD_STATE_OF_PARAMETER_ACTIVATION = 0xFD66, // EF66
        VIF_FD_SPECIAL_SUPLIER_INFORMATION = 0xFD67, // EF67

        VIF_FD_DURATION_SINCE_LAST_CUMULATION_HOURS = 0xFD68, // EF68
        VIF_FD_DURATION_SINCE_LAST_CUMULATION_DAYS = 0xFD69, // EF69
        VIF_FD_DURATION_SINCE_LAST_CUMULATION_MONTHS = 0xFD6A, // EF6A
        VIF_FD_DURATION_SINCE_LAST_CUMULATION_YEARS = 0xFD6B, // EF6B

        VIF_FD_OPERATING_TIME_BATTERY_HOURS = 0xFD6C, // EF6C
        VIF_FD_OPERATING_TIME_BATTERY_DAYS = 0xFD6D, // EF6D
        VIF_FD_OPERATING_TIME_BATTERY_MONTHS = 0xFD6E, // EF6E
        VIF_FD_OPERATING_TIME_BATTERY_YEARS = 0xFD6F, // EF6F

        VIF_FD_DATE_AND_TIME_OF_BATTERY_CHANGE = 0xFD70, // EF70
        /// <summary>
        /// The value is in dBm, matching Units.RfLevelDbm.
        /// </summary>
        VIF_FD_RF_LEVEL_DBM = 0xFD71, // EF71

        VIF_FD_DAYLIGHT_SAVINGS = 0xFD72, // EF72
        VIF_FD_LISTENING_WINDOW_MANAGEMENT = 0xFD73, // EF73
        VIF_FD_REMAINING_BATTERY_LIFE_TIME_DAYS = 0xFD74, // EF74
        VIF_FD_NUMBER_TIMES_THE_METER_WAS_STOPPED = 0xFD75, // EF75

        VIF_FD_DATA_CONTAINER_MANUFACTURE_SPECIFIC = 0xFD76, // EF76
    }
}
