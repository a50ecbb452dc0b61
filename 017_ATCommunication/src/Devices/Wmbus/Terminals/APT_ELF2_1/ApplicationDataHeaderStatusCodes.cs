using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_ELF2_1
{
	/// <summary>
	/// The meter's own bits of the application header status (the three manufacturer bits of
	/// Protocols.Wmbus.Data.StatusCodes), in the order the driver tests them.
	/// </summary>
	[Flags]
	public enum ApplicationDataHeaderStatusCodes : byte
	{
		MeasurementTrackError = 0x20,
		CoilsDamaged = 0x40,
		ReverseFlow = 0x80
	}
}
