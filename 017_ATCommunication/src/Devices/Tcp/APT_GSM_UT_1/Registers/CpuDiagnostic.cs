using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Read-only CPU diagnostic block: the last reset status byte, then six 16-bit reset counters
    /// in the order of Data.CpuDiagnostic, each most significant byte first (1 + 6 × 2 = 13 bytes).
    /// </summary>
    public class CpuDiagnostic : Register<Data.CpuDiagnostic>
    {
        #region Overrides

        public override byte Number => RegisterCodes.CpuDiagnostic;

        public override bool IsReadOnly => true;

        public override byte Length
        {
            get { return 13; }
            set { }
        }

        protected override Data.CpuDiagnostic OnDecode(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            return new Data.CpuDiagnostic()
            {
                RecentRstSr = data[0],
                PorCnt = data.ToUInt16(1, false),
                BorCnt = data.ToUInt16(3, false),
                WwdgrCnt = data.ToUInt16(5, false),
                IwdgrCnt = data.ToUInt16(7, false),
                SwimrCnt = data.ToUInt16(9, false),
                IllopCnt = data.ToUInt16(11, false),
            };
        }

        protected override byte[] OnEncode(Data.CpuDiagnostic value)
        {
            throw new NotSupportedException();
        }

        #endregion Overrides
    }
}
