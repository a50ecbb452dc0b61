/*
 * Long-header application data whose payload may open with a general application error code
 * instead of records. DecodeData treats a leading 0x2F as filler, meaning there is no code.
 * Otherwise it stores byte 0 as the code and passes the bytes after it to the base decoder.
 */
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms.ApplicationData
{
    public class LongHeaderApplicationErrorData :
        LongHeaderApplicationData, IApplicationErrorData
    {
        public GeneralApplicationErrorCode? GeneralApplicationError { get; private set; }


        public LongHeaderApplicationErrorData(CiFieldTypes ciField, DataBlock[] dataBlocks, CryptoEngineBase cryptoEngine, byte[] aesKey)
            : base(ciField, dataBlocks, cryptoEngine, aesKey)
        {
        }

        public LongHeaderApplicationErrorData(CiFieldTypes ciField, byte[] aField, byte hw, byte sw, string mField, byte acc, byte sts,
                                              ConfigurationField configuration, ParametersCollection parameters, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(ciField, aField, hw, sw, mField, acc, sts, configuration, parameters, cryptoEngine, cryptographicKey)
        {
        }

        protected LongHeaderApplicationErrorData()
        {
        }

        protected override void DecodeData(byte[] data, int startIndex, int size)
        {
            // With nothing to read, GeneralApplicationError stays null.
            if (size <= 0)
                return;
            if (data[startIndex] == 0x2F)
                base.DecodeData(data, startIndex, size);
            else
            {
                // The byte is cast to the enum without a range check, so a value with no named
                // member is kept as a bare number. Records are decoded only if bytes follow it.
                GeneralApplicationError = (GeneralApplicationErrorCode)data[startIndex];
                if ((size - 1) > 0)
                    base.DecodeData(data, (startIndex + 1), (size - 1));
            }
        }
    }
}
