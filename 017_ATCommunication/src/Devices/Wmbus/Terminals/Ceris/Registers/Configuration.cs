/*
 * Converts the writable configuration register 163 between raw bytes and a Data.Configuration
 * object. The layout has two sizes: 57 bytes for data sent to the device, and 64 bytes when
 * firmware, bootloader and hardware fields follow. On encode, ToDevice selects the size; on
 * decode, ToDevice is set from the input size. Dates and hours are single BCD bytes, and
 * multi-byte fields sit at fixed offsets, read and written with the little-endian argument false.
 */
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;
using System.Collections.Generic;
using System.Text;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
	public class Configuration : Register<Data.Configuration>
	{
		public override bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Length follows the current Value: 57 when it is marked ToDevice, otherwise 64, including
		/// when no Value is set yet. Assignments are ignored.
		/// </summary>
		public override byte Length
		{
			get
			{
				return (byte) ((Value == null) ? 64 : (Value.ToDevice ? 57 : 64));
			}
			set
			{
				// ignored - property is read-only
			}
		}

		public override byte Number
		{
			get { return 163; }
		}

		protected override Data.Configuration OnDecode(byte[] rawBytes)
		{
			// Anything shorter than the 57-byte core layout throws; input of 57–63 bytes decodes
			// only the core.
			if (rawBytes.Length < 57)
			{
				throw new ArgumentOutOfRangeException("rawBytes");
			}

			// Byte 24 feeds both Status and AllowT1ProfileChange, the latter being bit 0x10 of
			// that same byte. KluczPrywatny spans bytes 21–22, ID bytes 34–37, and Ustawienia
			// bytes 46–47.
			Data.Configuration data = new Data.Configuration()
			                               {
			                               	DataCzas = (rawBytes.ToUInt32(0, false)).DecodeTimeStamp(),
			                               	DzienB = rawBytes[4].ToInt8(),
			                               	MiesiacB = rawBytes[5].ToInt8(),
			                               	DzienLp = rawBytes[6].ToInt8(),
			                               	MiesiacLp = rawBytes[7].ToInt8(),
			                               	DzienLk = rawBytes[8].ToInt8(),
			                               	MiesiacLk = rawBytes[9].ToInt8(),
			                               	DzienKp = rawBytes[10].ToInt8(),
			                               	MiesiacKp = rawBytes[11].ToInt8(),
			                               	DzienKk = rawBytes[12].ToInt8(),
			                               	MiesiacKk = rawBytes[13].ToInt8(),
			                               	RokS = rawBytes[14].ToInt8(),
			                               	MiesiacS = rawBytes[15].ToInt8(),
			                               	DzienS = rawBytes[16].ToInt8(),
			                               	OdGodzinyP = rawBytes[17].ToInt8(),
			                               	DoGodzinyP = rawBytes[18].ToInt8(),
			                               	DniTygodniaP = rawBytes[19],
			                               	OdstepyP = rawBytes[20],
			                               	KluczPrywatny = rawBytes.ToUInt16(21, false),
											T2 = rawBytes[23],
			                               	Status =  (ConfigurationStatus) rawBytes[24],
			                               	AllowT1ProfileChange = (rawBytes[24] & 0x10) > 0,
											Tzz = rawBytes[25],
			                               	TzzDelta = rawBytes[26],
			                               	Tzl = rawBytes[27],
			                               	TzlDelta = rawBytes[28],
			                               	TlDelta = rawBytes[29],
			                               	Kw = rawBytes[30],
			                               	CylkHS = rawBytes[31],
			                               	startGodzina = rawBytes[32].ToInt8(),
			                               	startMinuta = rawBytes[33].ToInt8(),
			                               	ID = rawBytes.ToUInt32(34, false),
			                               	FlagiIMiesiaceP = rawBytes.ToUInt16(38, false),
			                               	OdGodzinyP2 = rawBytes[40].ToInt8(),
			                               	DoGodzinyP2 = rawBytes[41].ToInt8(),
			                               	DniTygodniaP2 = rawBytes[42],
			                               	OdstepyP2 = rawBytes[43],
			                               	FlagiIMiesiaceP2 = rawBytes.ToUInt16(44, false),
			                               	Ustawienia = (Settings) rawBytes.ToUInt16(46, false),
			                               	Alarmy = (Alarms) rawBytes[48],
			                               	Kc = rawBytes.ToUInt16(49, false),
			                               	Kq = rawBytes.ToUInt16(51, false),
			                               	N = rawBytes[53],
			                               	Rm = rawBytes[54],
			                               	LcdProfile = rawBytes[55],
			                               	Ac = rawBytes[56]
			                               };

			// Input of 64 bytes or more carries the trailing firmware (4 bytes at 57), bootloader
			// (2 at 61) and hardware (1 at 63) fields and is marked not ToDevice; shorter input is
			// marked ToDevice.
			if (rawBytes.Length >= 64)
			{
				data.ToDevice = false;

				data.Firmware = rawBytes.ToUInt32(57, false);
				data.Bootloader = rawBytes.ToUInt16(61, false);
				data.Hardware = rawBytes[63];
			}
			else
			{
				data.ToDevice = true;
			}

			return data;
		}

		protected override byte[] OnEncode(Data.Configuration value)
		{
			// The buffer size follows ToDevice, matching Length, so bytes 57–63 exist only when
			// ToDevice is false.
			byte[] bytes = new byte[ value.ToDevice ? 57 : 64];

			value.DataCzas.GetTimeStamp().GetBytes(false, bytes, 0);
			// Day, month, year, hour and minute fields are stored as BCD, and a BCD byte can only
			// represent 0–99.
			bytes[4] = Bcd.GetByte(value.DzienB);
			bytes[5] = Bcd.GetByte(value.MiesiacB);
			bytes[6] = Bcd.GetByte(value.DzienLp);
			bytes[7] = Bcd.GetByte(value.MiesiacLp);
			bytes[8] = Bcd.GetByte(value.DzienLk);
			bytes[9] = Bcd.GetByte(value.MiesiacLk);
			bytes[10] = Bcd.GetByte(value.DzienKp);
			bytes[11] = Bcd.GetByte(value.MiesiacKp);
			bytes[12] = Bcd.GetByte(value.DzienKk);
			bytes[13] = Bcd.GetByte(value.MiesiacKk);
			bytes[14] = Bcd.GetByte(value.RokS);
			bytes[15] = Bcd.GetByte(value.MiesiacS);
			bytes[16] = Bcd.GetByte(value.DzienS); 
			bytes[17] = Bcd.GetByte(value.OdGodzinyP);
			bytes[18] = Bcd.GetByte(value.DoGodzinyP);
			bytes[19] = value.DniTygodniaP;
			bytes[20] = value.OdstepyP;
			value.KluczPrywatny.GetBytes(false, bytes, 21);
			bytes[23] = value.T2;
			value.Status = value.Status;
			bytes[24] = (byte)value.Status;
			bytes[25] = value.Tzz;
			bytes[26] = value.TzzDelta;
			bytes[27] = value.Tzl;
			bytes[28] = value.TzlDelta;
			bytes[29] = value.TlDelta;
			bytes[30] = value.Kw;
			bytes[31] = value.CylkHS;
			bytes[32] = Bcd.GetByte(value.startGodzina);
			bytes[33] = Bcd.GetByte(value.startMinuta);
			value.ID.GetBytes(false, bytes, 34);
			value.FlagiIMiesiaceP.GetBytes(false, bytes, 38);
			bytes[40] = Bcd.GetByte(value.OdGodzinyP2);
			bytes[41] = Bcd.GetByte(value.DoGodzinyP2);
			bytes[42] = value.DniTygodniaP2;
			bytes[43] = value.OdstepyP2;
			value.FlagiIMiesiaceP2.GetBytes(false, bytes, 44);
			((ushort)value.Ustawienia).GetBytes(false, bytes, 46);
			bytes[48] = (byte)value.Alarmy;
			value.Kc.GetBytes(false, bytes, 49);
			value.Kq.GetBytes(false, bytes, 51);
			bytes[53] = value.N;
			bytes[54] = value.Rm;
			bytes[55] = value.LcdProfile;
			bytes[56] = value.Ac;

			// The trailing version fields are written only for the 64-byte form, mirroring the
			// decode branch.
			if (!value.ToDevice)
			{
				value.Firmware.GetBytes(false, bytes, 57);
				value.Bootloader.GetBytes(false, bytes, 61);
				bytes[63] = value.Hardware;
			}

			return bytes;
		}

		protected override void ValidateOnEncode(Data.Configuration value)
		{
			List<Exception> exceptions = new List<Exception>();
			if (exceptions.Count > 0)
			{
				throw new AggregateException(exceptions);
			}

			base.ValidateOnEncode(value);
		}
	}
}
