/*
 * Encodes a save/read configuration request as a 13-byte header plus optional device data. SwFrom,
 * SwTo and Hw go in bytes 0–2, the AField in 3–6, the instruction in 7, the PIN in 8–11 and the
 * data length in 12, with the data from 13 on.
 */
using AT.Communication.Protocols.BT1.Commands.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.BT1.Commands.Requests
{
    public class PsionCmdSaveReadRegCfg : CommandDataRequest
    {
        private readonly bool _isResponseRequired;
        /// <summary>
        /// The shorter overload always requires a response.
        /// </summary>
        public PsionCmdSaveReadRegCfg(DeviceInstructionCodes instruction, byte swFrom, byte swTo, byte hw, byte[] aField, uint pin, byte[] deviceData) : this(true, instruction, swFrom, swTo, hw, aField, pin, deviceData) {
        }
        public PsionCmdSaveReadRegCfg(bool isResponseRequired, DeviceInstructionCodes instruction, byte swFrom, byte swTo, byte hw, byte[] aField, uint pin, byte[] deviceData) {
            _isResponseRequired = isResponseRequired;
            Instruction = instruction;
            SwFrom = swFrom;
            SwTo = swTo;
            Hw = hw;
            AField = aField;
            Pin = pin;
            DeviceData = deviceData;
        }

        public byte SwFrom { get; private set; }
        public byte SwTo { get; private set; }
        public byte Hw { get; private set; }
        public override CommandCode Code { get { return CommandCode.PsionCmdSaveReadRegCfg; } }
        public override bool IsAcknowledgeRequired { get { return true; } }
        public override bool IsResponseRequired { get { return _isResponseRequired; } }

        public byte[] AField { get; private set; }//long:4
        public DeviceInstructionCodes Instruction { get; private set; } //byte
        public uint Pin { get; private set; } //long;
        public byte[] DeviceData { get; private set; }

        protected override byte[] OnEncode() {
            // The header is always 13 bytes; five bytes of DeviceData give an 18-byte buffer with
            // byte 12 set to 5.
            int length = 13;

            if(DeviceData != null) {
                length += DeviceData.Length;
            }

            var buffer = new byte[length];

            buffer[0] = SwFrom;
            buffer[1] = SwTo;
            buffer[2] = Hw;

            // AField is copied whole and must not be null; the layout reserves four bytes for it
            // before the instruction at byte 7.
            AField.CopyTo(buffer, 3);

            buffer[7] = (byte)Instruction;

            Pin.GetBytes(false, buffer, 8);

            if(DeviceData == null) {
                buffer[12] = 0;
            } else {
                // The cast keeps only the low eight bits of the length, so arrays longer than 255
                // bytes do not fit this field.
                buffer[12] = (byte)DeviceData.Length;

                DeviceData.CopyTo(buffer, 13);
            }

            return buffer;
        }
    }
}
