/*
 * Encodes a wM-Bus frame into a save/read T2 request. OnEncode changes the caller's frame in
 * place, turning off its CRC and the encryption mode in its application header, and then encodes
 * it. It then copies the header fields and the unencrypted application data into a 13-byte header
 * plus data, and the requested encryption mode travels separately in byte 10.
 */
using System;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.BT1.Commands.Requests
{
    public class PsionCmdSaveReadRegT2 : CommandDataRequest
    {
        private readonly bool _isResponseRequired;
        /// <summary>
        /// The shorter overload always requires a response.
        /// </summary>
        public PsionCmdSaveReadRegT2(byte swFrom, byte swTo, EncryptionModes encryptionMode, bool sendNke, Wmbus.Frame wmbusFrame) : this(true, swFrom, swTo, encryptionMode, sendNke, wmbusFrame) {
        }
        public PsionCmdSaveReadRegT2(bool isResponseRequired, byte swFrom, byte swTo, EncryptionModes encryptionMode, bool sendNke, Wmbus.Frame wmbusFrame) {
            _isResponseRequired = isResponseRequired;
            SwFrom = swFrom;
            SwTo = swTo;
            Frame = wmbusFrame;
            SendNke = sendNke;
            EncryptionMode = encryptionMode;
        }

        public byte SwFrom { get; private set; }
        public byte SwTo { get; private set; }

        public override CommandCode Code { get { return CommandCode.PsionCmdSaveReadRegT2; } }
        public EncryptionModes EncryptionMode { get; private set; }
        public bool SendNke { get; private set; }
        public Wmbus.Frame Frame { get; private set; }
        public override bool IsAcknowledgeRequired { get { return true; } }
        public override bool IsResponseRequired { get { return _isResponseRequired; } }

        protected override byte[] OnEncode() {
            // These changes stay on the passed-in frame after encoding.
            Frame.HasCrc = false;

            byte[] messageBytes;

            // Only a long header or short-header application data is supported; anything else,
            // including null application data, throws.
            var longHeader = Frame.ApplicationData != null ? Frame.ApplicationData.Header as LongHeader : null;

            if(longHeader != null) {
                longHeader.Configuration.EncryptionMode = EncryptionModes.NoEncryption;
            } else {
                var aplicationData = Frame.ApplicationData as ShortHeaderApplicationData;

                if(aplicationData != null) {
                    aplicationData.Header.Configuration.EncryptionMode = EncryptionModes.NoEncryption;
                } else {
                    throw new Exception("Invalid ApplicationData");
                }
            }

            Frame.Encode();

            // Encode reports failure through HasError, which this code turns into a thrown
            // exception.
            if(Frame.HasError) {
                throw Frame.Exception;
            }

            messageBytes = new byte[13 + Frame.ApplicationData.EncodedData.Length];

            messageBytes[0] = SwFrom;
            messageBytes[1] = SwTo;
            messageBytes[2] = Frame.Header.Hw;

            Array.Copy(Frame.Header.AField, 0, messageBytes, 3, 4);

            messageBytes[7] = Frame.Header.CField;

            MField.GetBytes(Frame.Header.MField).CopyTo(messageBytes, 8);

            // The low bits carry the mode, and 0x10 is set when SendNke is false: a mode of value
            // 5 gives 0x15, or 0x05 with SendNke true. Byte 11 stays zero.
            messageBytes[10] = (byte)((byte)EncryptionMode | (SendNke ? 0 : 0x10));


            // Byte 12 holds the data length and the data follows at 13, so 20 data bytes make a
            // 33-byte message.
            messageBytes[12] = (byte)Frame.ApplicationData.EncodedData.Length;

            Frame.ApplicationData.EncodedData.CopyTo(messageBytes, 13);

            return messageBytes;
        }
    }
}
