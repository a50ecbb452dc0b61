using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Operation time as a 4-byte count of seconds, most significant byte first, exposed as a
    /// TimeSpan. For example, 3600 decodes to 1 hour.
    /// </summary>
    public class DeviceOperationTime : Register<TimeSpan>
    {
        #region Overrides

        public override byte Number => RegisterCodes.DeviceOperationTime;

        public override bool IsReadOnly => true;

        public override byte Length
        {
            get { return 4; }
            set { }
        }

        protected override TimeSpan OnDecode(byte[] data)
        {
            return TimeSpan.FromSeconds(data.ToUInt32(0, false));
        }

        /// <summary>
        /// TotalSeconds is truncated to whole seconds, so 90.7 s is written as 90.
        /// </summary>
        protected override byte[] OnEncode(TimeSpan value)
        {
            return ((uint)value.TotalSeconds).GetBytes(false);
        }

        #endregion Overrides
    }
}
