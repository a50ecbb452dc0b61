/*
 * Codes 0 to 31, which fit in five bits. Value n means division into n + 1 parts, and 0 means no
 * division. For example, _4DivisionOn5Parts is 4, so the stored value plus one gives the part
 * count.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	public enum Count1Enum
	{
		_0NoDivision = 0,
		_1DivisionOn2Parts = 1,
		_2DivisionOn3Parts = 2,
		_3DivisionOn4Parts = 3,
		_4DivisionOn5Parts = 4,
		_5DivisionOn6Parts = 5,
		_6DivisionOn7Parts = 6,
		_7DivisionOn8Parts = 7,
		_8DivisionOn9Parts = 8,
		_9DivisionOn10Parts = 9,
		_10DivisionOn11Parts = 10,
		_11DivisionOn12Parts = 11,
		_12DivisionOn13Parts = 12,
		_13DivisionOn14Parts = 13,
		_14DivisionOn15Parts = 14,
		_15DivisionOn16Parts = 15,
		_16DivisionOn17Parts = 16,
		_17DivisionOn18Parts = 17,
		_18DivisionOn19Parts = 18,
		_19DivisionOn20Parts = 19,
		_20DivisionOn21Parts = 20,
		_21DivisionOn22Parts = 21,
		_22DivisionOn23Parts = 22,
		_23DivisionOn24Parts = 23,
		_24DivisionOn25Parts = 24,
		_25DivisionOn26Parts = 25,
		_26DivisionOn27Parts = 26,
		_27DivisionOn28Parts = 27,
		_28DivisionOn29Parts = 28,
		_29DivisionOn30Parts = 29,
		_30DivisionOn31Parts = 30,
		/// <summary>
		/// 31 is the largest value and gives 32 parts.
		/// </summary>
		_31DivisionOn32Parts = 31
	}
}
