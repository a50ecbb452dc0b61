/*
 * Converts register 11, four bytes counting whole seconds, into a TimeSpan and reports it as the
 * operating-time parameter.
 */
using System;
using System.Text;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class DeviceOperationTime : Register<TimeSpan>
	{
		#region Overrides of Register

		public bool IsLittleEndian { get { return true; } set { } }

		public override byte Number { get { return 11; } }

		public override bool IsReadOnly { get { return true; } }

		/// <summary>
		/// The empty setter keeps the length at four bytes whatever value is assigned.
		/// </summary>
		public override byte Length { get { return 4; } set { } }

		protected override TimeSpan OnDecode(byte[] data)
		{
			// Little-endian bytes 10 0E 00 00 give 3600 seconds, which is a TimeSpan of one hour.
			return new TimeSpan(0, 0, (int)BitConverterExtension.ToUInt32(data, 0, 4, IsLittleEndian));
		}

		protected override byte[] OnEncode(TimeSpan value)
		{
			// The cast drops fractional seconds, so 90.7 s is written as 90.
			return BitConverterExtension.GetBytes((uint)value.TotalSeconds, IsLittleEndian);
		}

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			return new AT.Models.Parameters.ParameterBase[] 
                { 
                    new AT.Models.Parameters.Period(Models.Parameters.Types.OperatingTime, this.Value, "1.1")
                };
		}

		internal override bool HasInstantReadParameters { get { return true; } }

		#endregion
	}
}
