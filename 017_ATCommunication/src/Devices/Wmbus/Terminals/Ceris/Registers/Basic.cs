/*
 * Converts the 56-byte Ceris basic register between raw bytes and a Data.Basic object, and turns
 * its status into alarm events. OnDecode reads a 4-byte timestamp, a BCD day/month pair and many
 * counters. Each counter's low byte or bytes sit in their own slots, while its high bits are
 * packed into one of the shared bytes 14, 22, 26, 33, 38, 43, 48 or 55. OnEncode rebuilds the same
 * layout in a fresh buffer, OR-ing the shared bytes together. SetAlarmDetails works on the current
 * Value and does nothing while it is null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
	public class Basic : Register<Data.Basic>, ICanBeSpontaneous
	{
		public Basic()
		{
		}

		/// <summary>
		/// A spontaneous instance reports register number 0xb0 instead of 0xa0. The flag cannot
		/// change later because IsSpontaneous has only a getter.
		/// </summary>
		public Basic(bool isSpontaneous)
		{
			IsSpontaneous = isSpontaneous;
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		/// <summary>
		/// Always 56 bytes; the setter discards assignments, so the layout size cannot be altered.
		/// </summary>
		public override byte Length
		{
			get
			{
				return 56;
			}
			set
			{
				// read only
			}
		}

		public override Byte Number
		{
			get { return IsSpontaneous ? (byte)0xb0 : (byte)0xa0; }
		}

		/// <summary>
		/// Origin for the one-byte day offset at byte 49: a stored value n decodes to 1 September
		/// 2000 plus n days, so at most 255 days past that date.
		/// </summary>
		private static DateTime _dateTimeBaseSeptember = new DateTime(2000, 9, 1, 0, 0, 0, DateTimeKind.Local);

		protected override Data.Basic OnDecode(byte[] rawBytes)
		{
			// Input shorter than 56 bytes is rejected before any indexing; longer input is
			// accepted and bytes past 55 are ignored.
			if (rawBytes.Length < this.Length)
			{
				throw new ArgumentOutOfRangeException("rawBytes");
			}
			Data.Basic basic = new Data.Basic();

			// Scratch buffer reused by every packed field. The 32-bit fields set bits[0] to 0 once
			// and rely on it staying 0 for the ones that follow, while the 16-bit fields read only
			// the first two entries.
			byte[] bits = new byte[4];

			UInt32 timestamp = rawBytes.ToUInt32(0, false);
			basic.dataCzas = timestamp.DecodeTimeStamp();

			// If either the day byte (4) or the month byte (5) contains a hex digit A–F, it cannot
			// be a BCD date, so MinValueLocal is used instead of building a date from those bytes.
			if ((rawBytes[4].ToString("X2").IndexOfAny(new [] {'A', 'B', 'C', 'D', 'E', 'F'}) >= 0) ||
			    (rawBytes[5].ToString("X2").IndexOfAny(new[] {'A', 'B', 'C', 'D', 'E', 'F'}) >= 0))
			{
				basic.bilans = DateTimeExtension.MinValueLocal;
			}
			else
			{
				basic.bilans = DateTimeExtension.GetDateTime(2000, rawBytes[5].ToInt8(), rawBytes[4].ToInt8());
			}

			basic.Status = (DeviceStatus)rawBytes[6];
			// Byte 7 holds the battery value in its low 7 bits and softMajor in bit 7; for example
			// 0xB2 gives bateria 0x32 and softMajor 1.
			basic.bateria = (byte)(rawBytes[7] & 0x7F);
			basic.softMajor = (byte)((rawBytes[7] & 0x80) >> 7);
			basic.softMinor = rawBytes[8];

			// tlb is 9 bits: byte 9 is the low byte and bit 0 of byte 14 is bit 8. For example,
			// byte 9 = 0xA5 with byte 14 bit 0 set gives 0x1A5.
			bits[0] = (byte)(rawBytes[14] & 0x01);
			bits[1] = rawBytes[9];
			basic.tlb = bits.ToUInt16(0, false);

			// rb is 20 bits: bits 1–4 of byte 14 become bits 16–19, and bytes 10 and 11 supply the
			// middle and low bytes.
			bits[0] = 0;
			bits[1] = (byte)((rawBytes[14] & 0x1e) / 2);
			bits[2] = rawBytes[10];
			bits[3] = rawBytes[11];
			basic.rb = bits.ToUInt32(0, false);

			// tl takes its bit 8 from bit 5 of byte 14.
			bits[0] = (byte)((rawBytes[14] & 0x20) / 32);
			bits[1] = rawBytes[12];
			basic.tl = bits.ToUInt16(0, false);

			bits[0] = (byte)((rawBytes[14] & 0xce) / 64);
			bits[1] = rawBytes[13];
			basic.ths = bits.ToUInt16(0, false);

			// Byte 22 collects the high bits of the next four fields (bits 0, 1, 2 and 3–4) and
			// the low month bit of the three THS dates (bits 5, 6 and 7).
			bits[0] = (byte)(rawBytes[22] & 0x01);
			bits[1] = rawBytes[15];
			basic.tlm = bits.ToUInt16(0, false);

			bits[0] = (byte)((rawBytes[22] & 0x02) / 2);
			bits[1] = rawBytes[16];
			basic.tlnocm = bits.ToUInt16(0, false);

			bits[0] = (byte)((rawBytes[22] & 0x04) / 4);
			bits[1] = rawBytes[17];
			basic.tldzienm = bits.ToUInt16(0, false);

			bits[0] = (byte)((rawBytes[22] & 0x18) / 8);
			bits[1] = rawBytes[18];
			basic.thsm = bits.ToUInt16(0, false);

			// Each THS day/month pair keeps the day in the top 5 bits of its byte and month bits
			// 3..1 in the low 3 bits, with month bit 0 in byte 22. For example, byte 19 = 0x7D
			// (day 15, 0b101) with byte 22 bit 5 set gives month 11.
			basic.dzienTHSminM = (byte)((rawBytes[19] & 0xf8) / 8);

			bits[0] = (byte)((rawBytes[19] & 0x07) * 2);
			bits[1] = (byte)((rawBytes[22] & 0x20) / 32);
			basic.miesiacTHSminM = (byte)(bits[0] | bits[1]);

			basic.dzienTHSmaxM = (byte)((rawBytes[20] & 0xf8) / 8);

			bits[0] = (byte)((rawBytes[20] & 0x07) * 2);
			bits[1] = (byte)((rawBytes[22] & 0x40) / 64);
			basic.miesiacTHSmaxM = (byte)(bits[0] | bits[1]);

			basic.dzienTHS8M = (byte)((rawBytes[21] & 0xf8) / 8);

			bits[0] = (byte)((rawBytes[21] & 0x07) * 2);
			bits[1] = (byte)((rawBytes[22] & 0x80) / 128);
			basic.miesiacTHS8M = (byte)(bits[0] | bits[1]);

			// Byte 26 carries the high bits of the next three values: bits 0–3 for the 12-bit
			// czasTHS8M, bits 4–5 for thsminm and bits 6–7 for thsmaxm.
			bits[0] = (byte)(rawBytes[26] & 0x0f);
			bits[1] = rawBytes[23];
			basic.czasTHS8M = bits.ToUInt16(0, false);

			bits[0] = (byte)((rawBytes[26] & 0x30) / 16);
			bits[1] = rawBytes[24];
			basic.thsminm = bits.ToUInt16(0, false);

			bits[0] = (byte)((rawBytes[26] & 0xc0) / 64);
			bits[1] = rawBytes[25];
			basic.thsmaxm = bits.ToUInt16(0, false);

			// The 32-bit counters from here on share one layout: bits from a shared byte become
			// bits 16 and up, and two dedicated bytes give the middle and low bytes.
			bits[0] = 0;
			bits[1] = (byte)(rawBytes[33] & 0x0f);
			bits[2] = rawBytes[27];
			bits[3] = rawBytes[28];
			basic.rm = bits.ToUInt32(0);

			bits[1] = (byte)((rawBytes[33] & 0x30) / 16);
			bits[2] = rawBytes[29];
			bits[3] = rawBytes[30];
			basic.rwm = bits.ToUInt32(0, false);

			bits[1] = (byte)((rawBytes[33] & 0xce) / 64);
			bits[2] = rawBytes[31];
			bits[3] = rawBytes[32];
			basic.lwm = bits.ToUInt32(0, false);

			// rnocm and rdzienm take 3 bits each from byte 38, giving 19-bit values.
			bits[1] = (byte)(rawBytes[38] & 0x07);
			bits[2] = rawBytes[34];
			bits[3] = rawBytes[35];
			basic.rnocm = bits.ToUInt32(0, false);

			bits[1] = (byte)((rawBytes[38] & 0x38) / 8);
			bits[2] = rawBytes[36];
			bits[3] = rawBytes[37];
			basic.rdzienm = bits.ToUInt32(0, false);

			// Bytes 43 and 48 each split into two nibbles, giving r1cm/l1cm and l2cm/l0cm 20 bits
			// apiece.
			bits[1] = (byte)(rawBytes[43] & 0x0f);
			bits[2] = rawBytes[39];
			bits[3] = rawBytes[40];
			basic.r1cm = bits.ToUInt32(0, false);

			bits[1] = (byte)((rawBytes[43] & 0xf0) / 16);
			bits[2] = rawBytes[41];
			bits[3] = rawBytes[42];
			basic.l1cm = bits.ToUInt32(0, false);

			bits[1] = (byte)(rawBytes[48] & 0x0f);
			bits[2] = rawBytes[44];
			bits[3] = rawBytes[45];
			basic.l2cm = bits.ToUInt32(0, false);

			bits[1] = (byte)((rawBytes[48] & 0xf0) / 16);
			bits[2] = rawBytes[46];
			bits[3] = rawBytes[47];
			basic.l0cm = bits.ToUInt32(0, false);

			basic.dataRLK = _dateTimeBaseSeptember.AddDays(rawBytes[49]);

			// Each of the five dates at bytes 50–54 keeps the day in bits 3–7 and month bits 3..1
			// in bits 0–2. Month bit 0 sits in byte 55 at bits 7, 6, 5, 4 and 3 respectively, and
			// the year is fixed at 2000.
			bits[0] = (byte)((rawBytes[50] & 0x07) << 1);
			bits[1] = (byte)((rawBytes[55] & 0x80) >> 7);
			bits[2] = (byte)(rawBytes[50] >> 3);
			basic.dataProg = DateTimeExtension.GetDateTime(2000, (byte)(bits[0] | bits[1]), bits[2]);

			bits[0] = (byte)((rawBytes[51] & 0x07) << 1);
			bits[1] = (byte)((rawBytes[55] & 0x40) >> 6);
			bits[2] = (byte)(rawBytes[51] >> 3);
			basic.dataPlomba = DateTimeExtension.GetDateTime(2000, (byte)(bits[0] | bits[1]), bits[2]);

			bits[0] = (byte)((rawBytes[52] & 0x07) << 1);
			bits[1] = (byte)((rawBytes[55] & 0x20) >> 5);
			bits[2] = (byte)(rawBytes[52] >> 3);
			basic.dataRadiator = DateTimeExtension.GetDateTime(2000, (byte)(bits[0] | bits[1]), bits[2]);

			// Same layout as above, but here bits[0] holds the day and bits[2] the upper month
			// bits.
			bits[0] = (byte)(rawBytes[53] >> 3);
			bits[1] = (byte)((rawBytes[55] & 0x10) >> 4);
			bits[2] = (byte)((rawBytes[53] & 0x07) << 1);
			basic.dataRuch = DateTimeExtension.GetDateTime(2000,  (byte)(bits[2] | bits[1]), bits[0]);

			bits[0] = (byte)(rawBytes[54] >> 3);
			bits[1] = (byte)((rawBytes[55] & 0x08) >> 3);
			bits[2] = (byte)((rawBytes[54] & 0x07) << 1);
			basic.dataOstatniRuch = DateTimeExtension.GetDateTime(2000, (byte)(bits[2] | bits[1]), bits[0]);

			// The low 3 bits of byte 55 are a separate counter from 0 to 7.
			basic.liczbaPrzemieszczenia = (byte)(rawBytes[55] & 0x07);


			return basic;
		}

		protected override byte[] OnEncode(Data.Basic basic)
		{
			// The new array is zero-filled, so skipped fields stay 0, and the first write to each
			// shared byte may assign while later writes OR into it.
			byte[] bytes = new byte[this.Length];

			// dataCzas is turned back into the 4-byte timestamp at offset 0.
			basic.dataCzas.GetTimeStamp().GetBytes(false, bytes, 0);
			// Balance day and month are written as BCD, the form OnDecode checks for.
			bytes[4] = Bcd.GetByte(basic.bilans.Day);
			bytes[5] = Bcd.GetByte(basic.bilans.Month);
			bytes[6] = (byte)basic.Status;

			bytes[7] = (byte) (basic.bateria & 0x7f);
			bytes[7] = (byte)(bytes[7] | (basic.softMajor << 7));
			bytes[8] = basic.softMinor;

			bytes[14] = (byte) ((basic.tlb >> 8) & 0x01);
			bytes[9] = (byte) (basic.tlb);

			// Shifting rb right by 15 moves bits 16–19 to bits 1–4, the positions the decoder
			// masks with 0x1e.
			bytes[14] = (byte) (bytes[14] | ((basic.rb >> 15) & 0x1e));
			bytes[10] = (byte) (basic.rb >> 8);
			bytes[11] = (byte) (basic.rb);

			bytes[14] = (byte) (bytes[14] | ((basic.tl >> 3) & 0x20));
			bytes[12] = (byte) (basic.tl);

			// Bits 8 and 9 of ths move to bits 6 and 7 of byte 14.
			bytes[14] = (byte) (bytes[14] | ((basic.ths >> 2) & 0xc0));
			bytes[13] = (byte) (basic.ths);

			bytes[22] = (byte) ((basic.tlm >> 8) & 0x01);
			bytes[15] = (byte) (basic.tlm);

			bytes[22] = (byte) (bytes[22] | ((basic.tlnocm >> 7) & 0x02));
			bytes[16] = (byte) (basic.tlnocm);

			bytes[22] = (byte) (bytes[22] | ((basic.tldzienm >> 6) & 0x04));
			bytes[17] = (byte) (basic.tldzienm);

			bytes[22] = (byte) (bytes[22] | ((basic.thsm >> 5) & 0x18));
			bytes[18] = (byte) (basic.thsm);

			bytes[19] = (byte) (basic.dzienTHSminM << 3);
			// Month bits 3..1 go into the low 3 bits of the day byte and month bit 0 into byte 22.
			// For example, month 11 gives 0b101 here and sets bit 5 of byte 22.
			bytes[19] = (byte) (bytes[19] | (basic.miesiacTHSminM >> 1) & 0x07);
			bytes[22] = (byte) (bytes[22] | ((basic.miesiacTHSminM << 5) & 0x20));

			bytes[20] = (byte) (basic.dzienTHSmaxM << 3);
			bytes[20] = (byte) (bytes[20] | (basic.miesiacTHSmaxM >> 1) & 0x07);
			bytes[22] = (byte) (bytes[22] | ((basic.miesiacTHSmaxM << 6) & 0x40));

			bytes[21] = (byte) (basic.dzienTHS8M << 3);
			bytes[21] = (byte) (bytes[21] | (basic.miesiacTHS8M >> 1) & 0x07);
			bytes[22] = (byte) (bytes[22] | ((basic.miesiacTHS8M << 7) & 0x80));

			bytes[26] = (byte) ((basic.czasTHS8M >> 8) & 0x0f);
			bytes[23] = (byte) (basic.czasTHS8M);

			bytes[26] = (byte) (bytes[26] | ((basic.thsminm >> 4) & 0x30));
			bytes[24] = (byte) (basic.thsminm);

			bytes[26] = (byte) (bytes[26] | ((basic.thsmaxm >> 2) & 0xc0));
			bytes[25] = (byte) (basic.thsmaxm);

			bytes[33] = (byte) ((basic.rm >> 16) & 0x0f);
			bytes[27] = (byte) (basic.rm >> 8);
			bytes[28] = (byte) (basic.rm);

			bytes[33] = (byte) (bytes[33] | ((basic.rwm >> 12) & 0x30));
			bytes[29] = (byte) (basic.rwm >> 8);
			bytes[30] = (byte) (basic.rwm);

			bytes[33] = (byte) (bytes[33] | ((basic.lwm >> 10) & 0xc0));
			bytes[31] = (byte) (basic.lwm >> 8);
			bytes[32] = (byte) (basic.lwm);

			bytes[38] = (byte) ((basic.rnocm >> 16) & 0x07);
			bytes[34] = (byte) (basic.rnocm >> 8);
			bytes[35] = (byte) (basic.rnocm);

			bytes[38] = (byte) (bytes[38] | ((basic.rdzienm >> 13) & 0x38));
			bytes[36] = (byte) (basic.rdzienm >> 8);
			bytes[37] = (byte) (basic.rdzienm);

			bytes[43] = (byte) ((basic.r1cm >> 16) & 0x0f);
			bytes[39] = (byte) (basic.r1cm >> 8);
			bytes[40] = (byte) (basic.r1cm);

			bytes[43] = (byte) (bytes[43] | ((basic.l1cm >> 12) & 0xf0));
			bytes[41] = (byte) (basic.l1cm >> 8);
			bytes[42] = (byte) (basic.l1cm);

			bytes[48] = (byte) ((basic.l2cm >> 16) & 0x0f);
			bytes[44] = (byte) (basic.l2cm >> 8);
			bytes[45] = (byte) (basic.l2cm);

			bytes[48] = (byte) (bytes[48] | ((basic.l0cm >> 12) & 0xf0));
			bytes[46] = (byte) (basic.l0cm >> 8);
			bytes[47] = (byte) (basic.l0cm);

			// Day offset from 1 September 2000, which has to fit in one byte.
			bytes[49] = (byte) (((basic.dataRLK - _dateTimeBaseSeptember).TotalDays));

			// A date equal to DateTime.MinValue is treated as absent and its bytes stay 0.
			if (basic.dataProg != DateTime.MinValue)
			{
				bytes[50] = (byte) ((basic.dataProg.Month >> 1 & 0x07) | (basic.dataProg.Day << 3));
				// This assigns byte 55 rather than OR-ing into it, so it must run before the other
				// writes to byte 55. The byte cast keeps only month bit 0, at bit 7.
				bytes[55] = (byte) (basic.dataProg.Month << 7);
			}

			if (basic.dataPlomba != DateTime.MinValue)
			{
				bytes[51] = (byte) ((basic.dataPlomba.Month >> 1 & 0x07) | (basic.dataPlomba.Day << 3));
				bytes[55] = (byte) (bytes[55] | ((basic.dataPlomba.Month << 6) & 0x40));
			}

			if (basic.dataRadiator != DateTime.MinValue)
			{
				bytes[52] = (byte) ((basic.dataRadiator.Month >> 1 & 0x07) | (basic.dataRadiator.Day << 3));
				bytes[55] = (byte) (bytes[55] | ((basic.dataRadiator.Month << 5) & 0x20));
			}

			if (basic.dataRuch != DateTime.MinValue)
			{
				bytes[53] = (byte) ((basic.dataRuch.Month >> 1 & 0x07) | (basic.dataRuch.Day << 3));
				bytes[55] = (byte) (bytes[55] | ((basic.dataRuch.Month << 4) & 0x10));
			}

			if (basic.dataOstatniRuch != DateTime.MinValue)
			{
				bytes[54] = (byte) ((basic.dataOstatniRuch.Month >> 1 & 0x07) | (basic.dataOstatniRuch.Day << 3));
				bytes[55] = (byte) (bytes[55] | ((basic.dataOstatniRuch.Month << 3) & 0x08));

			}

			// The counter fills the low 3 bits; values above 7 are cut by the mask.
			bytes[55] = (byte) (bytes[55] | (basic.liczbaPrzemieszczenia & 0x07));

			return bytes;
		}

		protected override void ValidateOnEncode(Data.Basic value)
		{
			List<Exception> exceptions = new List<Exception>();

			if (exceptions.Count > 0)
			{
				throw new AggregateException(exceptions);
			}

			base.ValidateOnEncode(value);
		}

		public bool IsSpontaneous { get; }

		internal override bool HasAlarmDetails
		{
			get { return true; }
		}

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			if (Value == null)
				return;

			#region READY - Battery

			// Battery low is raised as both current and occurred whenever the status flag is set.
			if (Value.Status.HasFlag(DeviceStatus.BatteryStatus))
			{
				var _event = collection.GetOrCreateAlarm(Types.BatteryLow);
				_event.IsCurrent = true;
				_event.Occurred = true;
			}

			#endregion READY - Battery

			#region READY - Seal

			// A seal break is recorded if the status flag is set or a seal date is present.
			// IsCurrent follows only the flag, so a seal date alone gives an occurred but not
			// current event with that date as its start.
			if (Value.Status.HasFlag(DeviceStatus.SealStatus) || Value.dataPlomba != DateTime.MinValue)
			{
				var _event = collection.GetOrCreateAlarm(Types.SealBreak);
				if (Value.Status.HasFlag(DeviceStatus.SealStatus))
					_event.IsCurrent = true;
				else
					_event.IsCurrent = false;
				_event.Occurred = true;
				_event.LastOccurenceStartDate = Value.dataPlomba;
			}
			#endregion READY - Seal

			#region READY - DeviceError

			// The device error flag maps to the HardwareErorrs alarm type, marked current and
			// occurred.
			if (Value.Status.HasFlag(DeviceStatus.DeviceError))
			{
				var _event = collection.GetOrCreateAlarm(Types.HardwareErorrs);
				_event.IsCurrent = true;
				_event.Occurred = true;
			}

			#endregion READY - DeviceError
		}
	}
}
