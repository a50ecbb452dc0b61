/*
 * Supplies the register set for this terminal and decodes a wM-Bus frame's manufacturer data into
 * ManufacturerSpecificBasic. That class gets its registers from this collection, which is passed
 * in as the provider. Decode returns without change on a missing frame or on application data with
 * an error. It stores any exception in Error instead of throwing.
 */
using AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6.Registers;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using Apt.Utils.Conversion;
using System;
using System.Collections.Generic;
namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6
{
	public class RegistersCollectionBasic : RegistersCollection
	{
		public ManufacturerSpecificBasic ManufacturerSpecific { get; private set; }

		/// <summary>
		/// Returns null, so no unsupported-register list is offered.
		/// </summary>
		public override UnsupportedRegisters UnsupportedRegisters { get { return null; } }

		protected override IList<IRegister> GetRegisters()
		{
			return new IRegister[]
					   {
						   new SettlementDate(),
						   new ReadDate(),
						   new E_ITN_30_51.Registers.SealDamageDate(),
						   new E_ITN_30_51.Registers.BearingsActualYear(),
						   new E_ITN_30_51.Registers.BearingsPrevYear(),
						   new BearingsActualMonth(),
						   new BearingsPrevMonth(),
						   new AverageTempPrevMonth(),
					   };
		}

		public void Decode(Frame frame)
		{
			try
			{
				if (frame == null || frame.ApplicationData == null ||
					frame.ApplicationData.HasError)
				{
					return;
				}

				// The cast throws for any other application data type, and the catch below records
				// that failure in Error.
				var manufact = (ManufacturerHeaderApplicationData)frame.ApplicationData;

				// The first manufacturer data byte is skipped. Everything after it is the register
				// payload.
				var manufacturerSpecific = manufact.ManufacturerData.GetSubArray(
					1,
					manufact.ManufacturerData.Length - 1);

				ManufacturerSpecific = new ManufacturerSpecificBasic(
					manufacturerSpecific,
					this);
			}
			catch (Exception e)
			{
				Error = e;
			}
		}
	}
}
