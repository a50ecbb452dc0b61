/*
 * Pairs a ProfileHour with a day byte, both publicly settable.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
	public class ProfileDay
	{
		public ProfileHour Hour { get; set; }
		public byte Day { get; set; }
	}
}
