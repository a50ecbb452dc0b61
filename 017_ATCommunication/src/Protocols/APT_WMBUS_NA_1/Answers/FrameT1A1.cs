/*
 * Answer frame that passes the crypto engine, key and address to FrameT1Base with CI field type
 * ManufacturerSpecyfic_0xA1, adding no fields or behaviour.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Answers {
    using Bases;
    using Prototypes;
    using Wmbus.Data;

    public class FrameT1A1 : FrameT1Base {
        public FrameT1A1(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address) 
            : base(cryptoEngine, cryptographicKey, address, CiFieldTypes.ManufacturerSpecyfic_0xA1) {
        }
    }
}
