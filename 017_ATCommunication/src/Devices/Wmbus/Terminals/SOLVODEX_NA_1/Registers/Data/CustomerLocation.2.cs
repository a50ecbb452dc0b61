/*
 * Location codes 0x00 to 0x0B stored in a short; Other at 0 and Unknown at 0x0B are distinct.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	public enum CustomerLocation : short
	{
		Other = 0x00,
		Kitchen = 0x01,
		Bathroom = 0x02,
		Room = 0x03,
		Wc = 0x04,
		Cellar = 0x05,
		Attic = 0x06,
		Garage = 0x07,
		UnderTheStairs = 0x08,
		Staircase = 0x09,
		Well = 0x0A,
		Unknown = 0x0B,
	}
}
