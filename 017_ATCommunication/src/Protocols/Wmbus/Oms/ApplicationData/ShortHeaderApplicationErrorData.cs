/*
 * Short-header application data that may begin with a general application error code. DecodeData
 * stores byte 0 as the code unless it is the 0x2F filler. It then passes the bytes after the code,
 * or all bytes when byte 0 is filler, to the short-header base decoder.
 */
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms.ApplicationData
{
    public class ShortHeaderApplicationErrorData :
        ShortHeaderApplicationData,
        IApplicationErrorData
    {
        public GeneralApplicationErrorCode? GeneralApplicationError { get; private set; }

        public ShortHeaderApplicationErrorData(Header dalHeader, CiFieldTypes ciField, DataBlock[] dataBlocks, CryptoEngineBase cryptoEngine,
            byte[] cryptographicKey)
            : base(dalHeader, ciField, dataBlocks, cryptoEngine, cryptographicKey)
        {
        }


        public ShortHeaderApplicationErrorData(CiFieldTypes ciField, byte accessNumber, byte status, ConfigurationField configuration,
                                        ParametersCollection parameters, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(ciField, accessNumber, status, configuration, parameters, cryptoEngine, cryptographicKey)
        {
        }

        protected ShortHeaderApplicationErrorData()
        {
        }

        protected override void DecodeData(byte[] data, int startIndex, int size)
        {
            // An empty payload leaves GeneralApplicationError null.
            if (size <= 0)
                return;
            if (data[startIndex] == 0x2F)
                base.DecodeData(data, startIndex, size);
            else
            {
                // The byte is cast without a range check. A payload of only this byte decodes no
                // records, and a longer one continues one byte further on.
                GeneralApplicationError = (GeneralApplicationErrorCode) data[startIndex];
                if ((size - 1) > 0)
                    base.DecodeData(data, (startIndex + 1), (size - 1));
            }
        }
    }
}
