/*
 * Functions a pin can take, with None as the default value.
 */
namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
	public enum PinTypes
	{
		None,
		ForwardPulse,
		Direction,
		ReversePulse,
		BalancePulse,
		EventInput
	}
}
