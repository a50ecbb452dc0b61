/*
 * Long-header application data whose payload opens with one byte that packs ApplicationSelect in
 * the high nibble and SubCode in the low nibble, ahead of the records the base class handles.
 * EncodeAndAppendData appends that byte and then lets the base append its records. DecodeData
 * reads the byte and passes the rest on, so in AES modes the byte is encrypted together with the
 * records.
 */
using AT.Communication.Protocols.EncodedData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms.ApplicationData
{
    public class LongHeaderAppResetApplicationData : LongHeaderApplicationData
    {
        protected CryptoEngineBase CryptoEngine = null;

        /// <summary>
        /// Sets the key and engine before decoding the raw application bytes, since decoding may
        /// need to decrypt them.
        /// </summary>
        public LongHeaderAppResetApplicationData(CiFieldTypes ciField, byte[] applicationData, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
        {
            CiField = ciField;
            AesKey = cryptographicKey;
            CryptoEngine = cryptoEngine;
            Engine = cryptoEngine;
            ((EncodedDataBase)this).Decode(applicationData);
        }

        public LongHeaderAppResetApplicationData(CiFieldTypes ciField, byte[] aField, byte hw, byte sw, string mField, byte acc, byte sts,
                                                 ConfigurationField configuration, ApplicationSelect applicationSelect, byte subCode, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(ciField, aField, hw, sw, mField, acc, sts, configuration, null, cryptoEngine, cryptographicKey)
        {
            ApplicationSelect = applicationSelect;
            SubCode = subCode;
        }

        /// <summary>
        /// Splits one combined byte: 0x35 gives ApplicationSelect 3 and SubCode 5.
        /// </summary>
        public LongHeaderAppResetApplicationData(CiFieldTypes ciField, byte[] aField, byte hw, byte sw, string mField, byte acc, byte sts,
                                                 ConfigurationField configuration, byte applicationSelectWithSubCode, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : this(
                ciField, aField, hw, sw, mField, acc, sts, configuration,
                (ApplicationSelect)((applicationSelectWithSubCode & 0xF0) >> 4),
                (byte)(applicationSelectWithSubCode & 0x0F), cryptoEngine, cryptographicKey)
        {
            // The chained constructor does not fill this class's CryptoEngine field, so it is set
            // here.
            CryptoEngine = cryptoEngine;
            AesKey = cryptographicKey;
        }

        protected LongHeaderAppResetApplicationData()
        {
        }

        public ApplicationSelect ApplicationSelect { get; set; }

        public byte SubCode { get; set; }

        protected override void EncodeAndAppendData(ref byte[] data)
        {
            System.Array.Resize(ref data, data.Length + 1);
            // Each value is cut to four bits, so ApplicationSelect 3 with SubCode 5 encodes as
            // 0x35, and a value above 15 loses its high bits.
            data[data.Length - 1] = (byte)((((byte)ApplicationSelect) & 0x0F) << 4 | (SubCode & 0x0F));

            base.EncodeAndAppendData(ref data);
        }

        protected override void DecodeData(byte[] data, int startIndex, int size)
        {
            ApplicationSelect = (ApplicationSelect)((data[startIndex] & 0xF0) >> 4);
            SubCode = (byte)(data[startIndex] & 0x0F);

            // The base decodes only what follows the select/sub-code byte.
            base.DecodeData(data, startIndex + 1, size - 1);
        }
    }
}
