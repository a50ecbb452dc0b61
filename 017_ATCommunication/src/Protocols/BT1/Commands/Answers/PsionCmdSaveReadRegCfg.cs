/*
 * Decodes the answer to a save/read configuration request from a payload of at least nine bytes.
 * Bytes 0–1 hold raw AFC scaled by AfcCalculator, byte 2 the signed RSSI, bytes 3–6 the AField,
 * byte 7 a status byte and byte 8 a data length, with the data following.
 */
using System;
using AT.Communication.Protocols.BT1.Commands.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.BT1.Commands.Answers
{
    public class PsionCmdSaveReadRegCfg : CommandDataResponse
    {
        public PsionCmdSaveReadRegCfg(byte[] dataRecived) {
            Decode(dataRecived);
        }

        public override CommandCode Code { get { return CommandCode.PsionCmdSaveReadRegCfg; } }

        public byte[] Data { get; protected set; }
        public DeviceInstructionCodes DeviceInstruction { get; protected set; }
        public byte[] AField { get; protected set; }
        public decimal Afc { get; protected set; }
        public SByte Rssi { get; protected set; }
        public DeviceErrors DeviceError { get; protected set; }


        protected override void OnDecode(byte[] encodedData) {
            if(encodedData == null || encodedData.Length < 9) {
                throw new Exception("Invalid size");
            }

            Int16 afcValue = encodedData.ToInt16(0);

            Afc = new AfcCalculator().CalculateAfc(afcValue);

            Rssi = (SByte)encodedData[2];

            AField = new byte[4];

            Array.Copy(encodedData, 3, AField, 0, AField.Length);

            // Byte 7 packs two fields: the low nibble is the instruction and bits 4–6 are the
            // error. For example, 0x23 gives instruction 3 and error 2, and bit 7 is ignored.
            DeviceInstruction = (DeviceInstructionCodes)(encodedData[7] & 0x0F);
            DeviceError = (DeviceErrors)((encodedData[7] & 0x70) >> 4);

            // Data is filled only when byte 8 exactly matches the bytes left after the 9-byte
            // header (12 bytes with byte 8 = 3 gives three); otherwise it stays null.
            if(encodedData.Length - encodedData[8] - 9 == 0) {
                Data = new byte[encodedData[8]];

                Array.Copy(encodedData, 9, Data, 0, Data.Length);
            }
            // The error check comes last, so every field is already set when Bt1Exception is
            // thrown.
            if(DeviceError != DeviceErrors.NoErrors) {
                throw new Bt1Exception(DeviceError);
            }
        }
    }
}
