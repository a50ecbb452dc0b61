/*
 * Decodes one received wM-Bus listen frame. Unlike the other answers, it gets the whole frame with
 * its command byte included and nothing removed. Byte 0 is the command, bytes 1–2 are a raw AFC
 * reading scaled by AfcCalculator, byte 3 is the RSSI, and everything from byte 4 on is parsed as
 * an OMS frame with the supplied crypto engine.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.BT1.Commands.Answers
{
    public class PsionCmdListienWmbus : CommandDataResponse
    {
        private readonly CryptoEngineBase _cryptoEngine;
        public PsionCmdListienWmbus(CryptoEngineBase cryptoEngine, byte[] dataRecived) {
            if(cryptoEngine == null) {
                throw new ArgumentNullException("cryptoEngine");
            }

            _cryptoEngine = cryptoEngine;

            Decode(dataRecived);
        }


        public override CommandCode Code { get { return CommandCode.PsionCmdListienWmbus; } }
        public decimal Afc { get; private set; }
        public sbyte Rssi { get; private set; }
        public Wmbus.Oms.Frame WmbusFrame { get; private set; }

        protected override void OnDecode(byte[] encodedData) {
            if(encodedData == null || encodedData.Length < 10) {
                throw new Exception("Invalid size");
            }

            CommandCode cmd = CommandField.GetCommandCode(encodedData[0]);

            // The plain listen code and the save/read config-and-listen code both arrive in this
            // layout, so either one is accepted.
            if(cmd != CommandCode.PsionCmdListienWmbus && cmd != CommandCode.PsionCmdSaveReadRegCfgListenWmbus) {
                throw new Exception("Invalid confirmation byte");
            }


            short afcValue = encodedData.ToInt16(1);

            Afc = new AfcCalculator().CalculateAfc(afcValue);

            // The cast reinterprets the byte as two's complement, so 0xC8 becomes −56.
            Rssi = (sbyte)encodedData[3];

            // The length check guarantees at least six frame bytes here; 10 bytes in give a 6-byte
            // buffer.
            var dataBuffer = new byte[encodedData.Length - 4];

            Array.Copy(encodedData, 4, dataBuffer, 0, dataBuffer.Length);

            WmbusFrame = new Wmbus.Oms.Frame(dataBuffer, _cryptoEngine, (byte[])null);
        }
    }
}
