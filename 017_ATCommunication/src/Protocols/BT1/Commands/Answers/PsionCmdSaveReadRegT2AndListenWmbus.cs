/*
 * Decodes the answer to the combined save/read T2 and listen request with exactly the parent's
 * layout of AFC, RSSI and wM-Bus frame; only the reported command code differs.
 */
using System;
using AT.Prototypes;

namespace AT.Communication.Protocols.BT1.Commands.Answers
{
    public class PsionCmdSaveReadRegT2AndListenWmbus : PsionCmdSaveReadRegT2
    {
        public PsionCmdSaveReadRegT2AndListenWmbus(CryptoEngineBase cryptoEngine, byte[] dataRecived)
            : base(cryptoEngine) {

            if (cryptoEngine == null)
            {
                throw new ArgumentNullException("cryptoEngine");
            }

            // The parent's protected constructor only stored the engine, so decoding happens once,
            // here.
            Decode(dataRecived);
        }

        public override CommandCode Code { get { return CommandCode.PsionCmdSaveReadRegT2AndListenWmbus; } }

        public override string ToString() {
            return string.Format("{0} Afc: {1} kHz, Rssi: {2} dBm, WmbusFrame: [{3}]",
                base.ToString(), Afc, Rssi, WmbusFrame != null ? WmbusFrame.ToString() : "");
        }
    }
}
