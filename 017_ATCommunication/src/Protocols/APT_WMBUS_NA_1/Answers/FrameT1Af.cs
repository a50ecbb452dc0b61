/*
 * Builds and parses the 18-byte plain payload of an answer with CI field
 * ManufacturerSpecyfic_0xAF. The payload carries four test-event flags, nine one-byte resonant
 * signal levels (current, minimum and maximum for three resonants), a two-byte device temperature,
 * RSSI and AFC. OnDecodeDecryptedData reads each field from a fixed offset of the buffer it is
 * given. OnEncodeWithoutEncryption writes the same offsets back and first encodes any field whose
 * Data is still null. Bytes 2 and 3 carry AesVerify, which VerifyDecryption checks to catch a
 * wrong key.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.Bases;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Answers
{
    public class FrameT1Af : AnswerBase
    {
        /// <summary>
        /// Read-only map of the four test-event flags. All of them decode from byte 4, and the
        /// encoder ORs their first Data bytes into that one byte. The combined byte therefore only
        /// round-trips while the flags set non-overlapping bits.
        /// </summary>
        public IDictionary<TestEventCodes, FieldBaseT<bool>> TestEvents { get; } = new Apt.Utils.Collections.Dictionaries.ReadOnlyDictionary<TestEventCodes, FieldBaseT<bool>>(new Dictionary<TestEventCodes, FieldBaseT<bool>>
        {
            [TestEventCodes.IsCurrentWaterInWithinArea] = new IsCurrentFlagSet(0),
            [TestEventCodes.IsCurrentUnknownMagnet] = new IsCurrentFlagSet(1),
            [TestEventCodes.DryDetectionFlag] = new IsStoredFlagSet(2),
            [TestEventCodes.RadioDataSendMark] = new IsCurrentFlagSet(3)
        });

        public TheLevelOfTheSignalSystemResonant1 TheLevelOfTheSignalSystemResonant1 { get; } = new TheLevelOfTheSignalSystemResonant1();

        public TheLevelOfTheSignalSystemResonant2 TheLevelOfTheSignalSystemResonant2 { get; } = new TheLevelOfTheSignalSystemResonant2();

        public TheLevelOfTheSignalSystemResonant3 TheLevelOfTheSignalSystemResonant3 { get; } = new TheLevelOfTheSignalSystemResonant3();

        public TheMinimumLevelOfTheSignalSystemResonant1 TheMinimumLevelOfTheSignalSystemResonant1 { get; } = new TheMinimumLevelOfTheSignalSystemResonant1();

        public TheMinimumLevelOfTheSignalSystemResonant2 TheMinimumLevelOfTheSignalSystemResonant2 { get; } = new TheMinimumLevelOfTheSignalSystemResonant2();

        public TheMinimumLevelOfTheSignalSystemResonant3 TheMinimumLevelOfTheSignalSystemResonant3 { get; } = new TheMinimumLevelOfTheSignalSystemResonant3();

        public TheMaximumLevelOfTheSignalSystemResonant1 TheMaximumLevelOfTheSignalSystemResonant1 { get; } = new TheMaximumLevelOfTheSignalSystemResonant1();

        public TheMaximumLevelOfTheSignalSystemResonant2 TheMaximumLevelOfTheSignalSystemResonant2 { get; } = new TheMaximumLevelOfTheSignalSystemResonant2();

        public TheMaximumLevelOfTheSignalSystemResonant3 TheMaximumLevelOfTheSignalSystemResonant3 { get; } = new TheMaximumLevelOfTheSignalSystemResonant3();

        public DeviceTemperature DeviceTemperature { get; } = new DeviceTemperature();

        public TheLevelOfRssi TheLevelOfRssi { get; } = new TheLevelOfRssi();

        public TheLevelOfAfc TheLevelOfAfc { get; } = new TheLevelOfAfc();

        /// <summary>
        /// Passes the crypto engine, key and address to AnswerBase and fixes the CI field to
        /// ManufacturerSpecyfic_0xAF.
        /// </summary>
        public FrameT1Af(CryptoEngineBase cryptoEngine, Byte[] cryptographicKey, Address address) : base(cryptoEngine, cryptographicKey, address, 0, CiFieldTypes.ManufacturerSpecyfic_0xAF) {}
        
        protected override void OnDecodeDecryptedData(Byte[] data)
        {
            // Anything under 18 bytes is rejected before any field is decoded. Bytes 0 to 3 (CI,
            // Acc and the two AesVerify bytes) are not read here.
            if(data.Length < 18)
                throw new ArgumentOutOfRangeException(nameof(data));

            // Every flag gets the whole buffer and the same offset 4.
            foreach(var field in this.TestEvents.Values)
                field.Decode(data, 4);

            // Offsets 5 to 13 hold nine one-byte levels in three groups: current, minimum and
            // maximum, each for resonants 1, 2 and 3.
            this.TheLevelOfTheSignalSystemResonant1.Decode(data, 5);
            this.TheLevelOfTheSignalSystemResonant2.Decode(data, 6);
            this.TheLevelOfTheSignalSystemResonant3.Decode(data, 7);

            this.TheMinimumLevelOfTheSignalSystemResonant1.Decode(data, 8);
            this.TheMinimumLevelOfTheSignalSystemResonant2.Decode(data, 9);
            this.TheMinimumLevelOfTheSignalSystemResonant3.Decode(data, 10);

            this.TheMaximumLevelOfTheSignalSystemResonant1.Decode(data, 11);
            this.TheMaximumLevelOfTheSignalSystemResonant2.Decode(data, 12);
            this.TheMaximumLevelOfTheSignalSystemResonant3.Decode(data, 13);

            // Temperature spans bytes 14 and 15, which is why RSSI starts at 16 and AFC at 17, the
            // last byte within the required 18.
            this.DeviceTemperature.Decode(data, 14);
            this.TheLevelOfRssi.Decode(data, 16);
            this.TheLevelOfAfc.Decode(data, 17);
        }

        protected override Byte[] OnEncodeWithoutEncryption()
        {
            // The buffer starts zero-filled, so byte 4 begins at 0 and the flag loop can simply OR
            // into it.
            var data = new Byte[18];

            // The header mirrors the decode layout: CI field, Acc, then AesVerify twice as the
            // known bytes VerifyDecryption expects after decryption.
            data[0] = (Byte)base.CiField;
            data[1] = base.Acc;
            data[2] = AesVerify;
            data[3] = AesVerify;

            foreach(var field in this.TestEvents.Values)
            {
                // A field whose Data is null gets Encode called first to fill it. A field that
                // already holds Data, for example from an earlier Decode, is written as it stands.
                if(field.Data == null)
                    field.Encode();

                data[4] |= field.Data[0];
            }

            // The same encode-if-null pattern repeats for every remaining field. The one-byte
            // fields contribute only Data[0].
            if(this.TheLevelOfTheSignalSystemResonant1.Data == null)
                this.TheLevelOfTheSignalSystemResonant1.Encode();

            data[5] = this.TheLevelOfTheSignalSystemResonant1.Data[0];

            if(this.TheLevelOfTheSignalSystemResonant2.Data == null)
                this.TheLevelOfTheSignalSystemResonant2.Encode();

            data[6] = this.TheLevelOfTheSignalSystemResonant2.Data[0];

            if(this.TheLevelOfTheSignalSystemResonant3.Data == null)
                this.TheLevelOfTheSignalSystemResonant3.Encode();

            data[7] = this.TheLevelOfTheSignalSystemResonant3.Data[0];

            if(this.TheMinimumLevelOfTheSignalSystemResonant1.Data == null)
                this.TheMinimumLevelOfTheSignalSystemResonant1.Encode();

            data[8] = this.TheMinimumLevelOfTheSignalSystemResonant1.Data[0];

            if(this.TheMinimumLevelOfTheSignalSystemResonant2.Data == null)
                this.TheMinimumLevelOfTheSignalSystemResonant2.Encode();

            data[9] = this.TheMinimumLevelOfTheSignalSystemResonant2.Data[0];

            if(this.TheMinimumLevelOfTheSignalSystemResonant3.Data == null)
                this.TheMinimumLevelOfTheSignalSystemResonant3.Encode();

            data[10] = this.TheMinimumLevelOfTheSignalSystemResonant3.Data[0];

            if(this.TheMaximumLevelOfTheSignalSystemResonant1.Data == null)
                this.TheMaximumLevelOfTheSignalSystemResonant1.Encode();

            data[11] = this.TheMaximumLevelOfTheSignalSystemResonant1.Data[0];

            if(this.TheMaximumLevelOfTheSignalSystemResonant2.Data == null)
                this.TheMaximumLevelOfTheSignalSystemResonant2.Encode();

            data[12] = this.TheMaximumLevelOfTheSignalSystemResonant2.Data[0];

            if(this.TheMaximumLevelOfTheSignalSystemResonant3.Data == null)
                this.TheMaximumLevelOfTheSignalSystemResonant3.Encode();

            data[13] = this.TheMaximumLevelOfTheSignalSystemResonant3.Data[0];

            if(this.DeviceTemperature.Data == null)
                this.DeviceTemperature.Encode();

            // CopyTo writes the whole temperature Data starting at 14. The layout reserves bytes
            // 14 and 15 for it.
            this.DeviceTemperature.Data.CopyTo(data, 14);

            if(this.TheLevelOfRssi.Data == null)
                this.TheLevelOfRssi.Encode();

            data[16] = this.TheLevelOfRssi.Data[0];

            if(this.TheLevelOfAfc.Data == null)
                this.TheLevelOfAfc.Encode();

            data[17] = this.TheLevelOfAfc.Data[0];

            return data;
        }

        /// <summary>
        /// Bytes 0 and 1 (CI and Acc) lie before this offset, and the AesVerify bytes at 2 and 3
        /// lie after it.
        /// </summary>
        protected override Int32 EncryptionStartIndex
        {
            get
            {
                return 2;
            }
        }

        protected override void VerifyDecryption(Byte[] data)
        {
            // After decryption, bytes 2 and 3 must both equal AesVerify. A wrong key would garble
            // them, so any mismatch is reported as an invalid encryption key.
            if(data[2] != AesVerify || data[3] != AesVerify)
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
        }
    }
}
