/*
 * Names all sixteen data-field codes, 0x00 through 0x0f, one for each value of a four-bit nibble,
 * each giving how a value is stored: integer, real or BCD width, no data, variable length, or
 * special.
 */
namespace WmbusStandard.Parameters
{
	public enum DataFields
	{
	 	DIF_NO_DATA = 0x00,
	    DIF_8_BIT_INTEGER = 0x01,
	    DIF_16_BIT_INTEGER = 0x02,
	    DIF_24_BIT_INTEGER = 0x03,
	    DIF_32_BIT_INTEGER = 0x04,
	    DIF_32_BIT_REAL = 0x05,
	    DIF_48_BIT_INTEGER = 0x06,
	    DIF_64_BIT_INTEGER = 0x07,
	    DIF_SELECTION_FOR_READOUT = 0x08,
	    DIF_2_DIGIT_BCD = 0x09,
		DIF_4_DIGIT_BCD = 0x0a,
	    DIF_6_DIGIT_BCD = 0x0b,
	    DIF_8_DIGIT_BCD = 0x0c,
	    DIF_VARIABLE_LENGTH = 0x0d,
	    DIF_12_DIGIT_BCD = 0x0e,
	    DIF_SPECIAL_FUNCTION = 0x0f
	}
}
