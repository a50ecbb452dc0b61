/*
 * Decodes one archive record of at least 10 bytes: a 32-bit meter state at offset 0, a packed
 * flag-and-alarm word at 4, and 16-bit work and consumption counts at 6 and 8. Decode is public,
 * so an existing instance can be refilled from new bytes.
 */
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
	public class ArchiveRecord
	{
		public uint MeterState
		{
			get;
			private set;
		}

		public uint WorkWithError
		{
			get;
			private set;
		}

		public uint ConsumptionWithError
		{
			get;
			private set;
		}

		public bool Ad
		{
			get;
			private set;
		}

		public byte Alarm1St
		{
			get;
			private set;
		}

		public byte Alarm2Nd
		{
			get;
			private set;
		}

		public byte AlarmMagneticField
		{
			get;
			private set;
		}

		public ArchiveRecord(byte[] data)
		{
			Decode(data);
		}

		public void Decode(byte[] data)
		{
			MeterState = data.ToUInt32(0, false);

			var q = data.ToUInt16(4, false);

			// Bit 15 holds Ad, bits 10–14 and 5–9 hold the two alarms, and bits 0–4 hold the
			// magnetic-field alarm.
			Ad = (q & 0x8000) > 0;
			// Example: q = 0x8421 gives Ad true and a value of 1 for each of the three alarms.
			Alarm1St = (byte)((q >> 10) & 0x1f);
			Alarm2Nd = (byte)((q >> 5) & 0x1f);
			AlarmMagneticField = (byte)(q & 0x1f);

			WorkWithError = data.ToUInt16(6, false);
			ConsumptionWithError = data.ToUInt16(8, false);
		}
	}
}
