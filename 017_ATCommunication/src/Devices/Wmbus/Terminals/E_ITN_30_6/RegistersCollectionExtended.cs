using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using Apt.Utils.Conversion;
using System;
namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6
{
	/// <summary>
	/// The register set of this terminal with the manufacturer block of the last frame read in
	/// the extended layout.
	/// </summary>
	public class RegistersCollectionExtended : RegistersCollectionBasic
	{
		public new ManufacturerSpecificExtended ManufacturerSpecific { get; private set; }

		public new void Decode(Frame frame)
		{
			try
			{
				if (frame == null || frame.ApplicationData == null ||
					frame.ApplicationData.HasError)
				{
					return;
				}

				var manufact = (ManufacturerHeaderApplicationData)frame.ApplicationData;

				ManufacturerSpecific = new ManufacturerSpecificExtended(
					manufact.ManufacturerData.GetSubArray(1, manufact.ManufacturerData.Length - 1),
					this);
			}
			catch (Exception e)
			{
				Error = e;
			}
		}
	}
}
