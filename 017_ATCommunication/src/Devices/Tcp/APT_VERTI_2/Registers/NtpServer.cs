/*
 * Declares the NtpServer register: read-only, number 0x12, with its string value checked as
 * host:port by RegisterServerAddress on encode.
 */
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class NtpServer
        :
            Bases.RegisterServerAddress
    {
        #region Overrides of RegisterString

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override byte Number
        {
            get { return 0x12; }
        }

        #endregion
    }
}
