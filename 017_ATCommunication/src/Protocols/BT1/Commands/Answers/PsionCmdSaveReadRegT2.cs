/*
 * Decodes the answer to a save/read T2 request. Bytes 0–1 hold a raw AFC reading scaled by
 * AfcCalculator, byte 2 holds the signed RSSI, and the rest is parsed as an OMS wM-Bus frame with
 * the stored crypto engine.
 */
using System;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.BT1.Commands.Answers
{
    public class PsionCmdSaveReadRegT2 : CommandDataResponse
    {
        protected readonly CryptoEngineBase CryptoEngine;

        /// <summary>
        /// Stores the engine without decoding, so a derived answer can run its own checks and then
        /// call Decode itself exactly once.
        /// </summary>
        protected PsionCmdSaveReadRegT2(CryptoEngineBase cryptoEngine) {
            if(cryptoEngine == null) {
                throw new ArgumentNullException("cryptoEngine");
            }

            CryptoEngine = cryptoEngine;

        }
        public PsionCmdSaveReadRegT2(CryptoEngineBase cryptoEngine, byte[] dataRecived) : this(cryptoEngine) {
            Decode(dataRecived);
        }


        public SByte Rssi { get; private set; }
        public Wmbus.Oms.Frame WmbusFrame { get; private set; }

        public decimal Afc { get; private set; }

        public override CommandCode Code { get { return CommandCode.PsionCmdSaveReadRegT2; } }

        protected override void OnDecode(byte[] encodedData) {
            if(encodedData == null || encodedData.Length < 9) {
                throw new Exception("Invalid size");
            }

            Int16 afcValue = encodedData.ToInt16(0);

            Afc = new AfcCalculator().CalculateAfc(afcValue);

            Rssi = (SByte)encodedData[2];

            // At least nine bytes are required, so the frame buffer holds six or more; 20 bytes in
            // give 17 frame bytes.
            var frameData = new byte[encodedData.Length - 3];

            Array.Copy(encodedData, 3, frameData, 0, frameData.Length);
            
            WmbusFrame = new Wmbus.Oms.Frame(frameData, CryptoEngine, (byte[])null, false);
        }

        public override string ToString() {
            return string.Format("{0} Afc: {1} kHz, Rssi: {2} dBm, WmbusFrame: [{3}]", 
                base.ToString(), Afc, Rssi, WmbusFrame != null ? WmbusFrame.ToString() : ""); 
        }
    }
}
