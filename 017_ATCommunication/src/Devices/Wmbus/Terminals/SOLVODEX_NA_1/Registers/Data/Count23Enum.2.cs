/*
 * Codes 0 to 31, which fit in five bits. Value n stands for n AccNr and one SndNr, and 0 stands
 * for only the SndNr; for example, _3AccNrAnd1SndNr is 3.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	public enum Count23Enum
	{
		OnlySndNr = 0,
		_1AccNrAnd1SndNr = 1,
		_2AccNrAnd1SndNr = 2,
		_3AccNrAnd1SndNr = 3,
		_4AccNrAnd1SndNr = 4,
		_5AccNrAnd1SndNr = 5,
		_6AccNrAnd1SndNr = 6,
		_7AccNrAnd1SndNr = 7,
		_8AccNrAnd1SndNr = 8,
		_9AccNrAnd1SndNr = 9,
		_10AccNrAnd1SndNr = 10,
		_11AccNrAnd1SndNr = 11,
		_12AccNrAnd1SndNr = 12,
		_13AccNrAnd1SndNr = 13,
		_14AccNrAnd1SndNr = 14,
		_15AccNrAnd1SndNr = 15,
		_16AccNrAnd1SndNr = 16,
		_17AccNrAnd1SndNr = 17,
		_18AccNrAnd1SndNr = 18,
		_19AccNrAnd1SndNr = 19,
		_20AccNrAnd1SndNr = 20,
		_21AccNrAnd1SndNr = 21,
		_22AccNrAnd1SndNr = 22,
		_23AccNrAnd1SndNr = 23,
		_24AccNrAnd1SndNr = 24,
		_25AccNrAnd1SndNr = 25,
		_26AccNrAnd1SndNr = 26,
		_27AccNrAnd1SndNr = 27,
		_28AccNrAnd1SndNr = 28,
		_29AccNrAnd1SndNr = 29,
		_30AccNrAnd1SndNr = 30,
		/// <summary>
		/// 31, the top five-bit value, is the last code.
		/// </summary>
		_31AccNrAnd1SndNr = 31
	}
}
