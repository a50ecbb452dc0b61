/*
 * Answer frame that passes the crypto engine, key and address to FrameT1Base with CI field type
 * ManufacturerSpecyfic_0xA0, adding no fields or behaviour.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Answers {
    using Bases;
    using Prototypes;
    using Wmbus.Data;

    public class FrameT1A0 : FrameT1Base {
        public FrameT1A0(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address) : base(cryptoEngine, cryptographicKey, address, CiFieldTypes.ManufacturerSpecyfic_0xA0) {
        }
    }
}
