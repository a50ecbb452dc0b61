/*
 * Converts the monthly SMS limit between one raw byte and a Data.GsmMonthlySmsLimit, with 0xFF
 * kept as the no-limit marker.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Monthly SMS limit, one byte. 0xFF stands for no limit, so the limit itself runs 0 to 254.
    /// </summary>
    public class GsmMonthlySmsLimit : Register<Data.GsmMonthlySmsLimit>
    {
        private const byte NoLimitValue = 0xFF;

        #region Overrides

        public override byte Number => RegisterCodes.GsmMonthlySmsLimit;

        public override bool IsReadOnly => false;

        public override byte Length
        {
            get { return 1; }
            set { }
        }

        protected override Data.GsmMonthlySmsLimit OnDecode(byte[] data)
        {
            // A raw 0xFF decodes to NoLimit true and Limit 0; any other byte, such as 0x0A,
            // decodes to NoLimit false and Limit 10.
            return new Data.GsmMonthlySmsLimit()
            {
                NoLimit = data[0] == NoLimitValue,
                Limit = data[0] == NoLimitValue ? (byte)0 : data[0],
            };
        }

        protected override byte[] OnEncode(Data.GsmMonthlySmsLimit value)
        {
            // NoLimit true sends 0xFF whatever Limit holds, and a Limit of 255 with NoLimit false
            // also sends 0xFF.
            return new[] { value.NoLimit ? NoLimitValue : value.Limit };
        }

        #endregion Overrides
    }
}
