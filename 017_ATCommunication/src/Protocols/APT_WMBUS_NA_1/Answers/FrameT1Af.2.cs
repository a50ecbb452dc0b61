/*
 * Reads and writes the 18-byte decrypted body of the 0xAF answer. Bytes 0–3 hold the CI field, Acc
 * and two 0x2F marker bytes, and byte 4 holds the test-event flags. Bytes 5–13 hold nine one-byte
 * signal levels, 14–15 the device temperature, 16 RSSI and 17 AFC. Decoding fills field objects
 * that the constructor creates once, and encoding reads the same objects back. The 0x2F markers
 * are written on encode and checked after decryption to detect a wrong key.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Answers {
    using System;
    using System.Collections.Generic;
    using Bases;
    using Collections.Dictionaries;
    using Data;
    using Fields;
    using Fields.Bases;
    using Prototypes;
    using Wmbus.Data;

    public class FrameT1Af : AnswerBase {
        #region Parameters

        /// <summary>
        /// The four test-event flags share byte 4 on the wire, and the encoder ORs each entry's
        /// byte into it. Callers look up one flag by its TestEventCodes key.
        /// </summary>
        public IDictionary<TestEventCodes, FieldBaseT<Boolean>> TestEvents { get; }

        public TheLevelOfTheSignalSystemResonant1 TheLevelOfTheSignalSystemResonant1 { get; }

        public TheLevelOfTheSignalSystemResonant2 TheLevelOfTheSignalSystemResonant2 { get; }

        public TheLevelOfTheSignalSystemResonant3 TheLevelOfTheSignalSystemResonant3 { get; }

        public TheMinimumLevelOfTheSignalSystemResonant1 TheMinimumLevelOfTheSignalSystemResonant1 { get; }

        public TheMinimumLevelOfTheSignalSystemResonant2 TheMinimumLevelOfTheSignalSystemResonant2 { get; }

        public TheMinimumLevelOfTheSignalSystemResonant3 TheMinimumLevelOfTheSignalSystemResonant3 { get; }

        public TheMaximumLevelOfTheSignalSystemResonant1 TheMaximumLevelOfTheSignalSystemResonant1 { get; }

        public TheMaximumLevelOfTheSignalSystemResonant2 TheMaximumLevelOfTheSignalSystemResonant2 { get; }

        public TheMaximumLevelOfTheSignalSystemResonant3 TheMaximumLevelOfTheSignalSystemResonant3 { get; }

        public DeviceTemperature DeviceTemperature { get; }

        public TheLevelOfRssi TheLevelOfRssi { get; }

        public TheLevelOfAfc TheLevelOfAfc { get; }

        #endregion

        #region Ctor

        public FrameT1Af(CryptoEngineBase cryptoEngine, Byte[] cryptographicKey, Address address)
            : base(cryptoEngine, cryptographicKey, address, 0, CiFieldTypes.ManufacturerSpecyfic_0xAF) {
            // Each flag field gets its own code cast to a byte, so every entry reads and writes
            // its own bit pattern within byte 4. Two entries use IsCurrentFlagSet and two use
            // IsStoredFlagSet; which class is used decides how that flag is decoded.
            var d = new Dictionary<TestEventCodes, FieldBaseT<Boolean>> {
                { TestEventCodes.TheActualLevelOfTheSignalSystemTheResonant1IsProjectlyRegistered, new IsCurrentFlagSet(((Byte)TestEventCodes.TheActualLevelOfTheSignalSystemTheResonant1IsProjectlyRegistered)) },
                { TestEventCodes.TheActualLevelOfTheSignalSystemTheResonant2IsProjectlyRegistered, new IsCurrentFlagSet(((Byte)TestEventCodes.TheActualLevelOfTheSignalSystemTheResonant2IsProjectlyRegistered)) },
                { TestEventCodes.TheLevelOfTheSignalSystemTheResonant1IsProjectlyRegistered, new IsStoredFlagSet(((Byte)TestEventCodes.TheLevelOfTheSignalSystemTheResonant1IsProjectlyRegistered)) },
                { TestEventCodes.TheLevelOfTheSignalSystemTheResonant2IsProjectlyRegistered, new IsStoredFlagSet(((Byte)TestEventCodes.TheLevelOfTheSignalSystemTheResonant2IsProjectlyRegistered)) }
            };
            TestEvents = new ReadOnlyDictionary<TestEventCodes, FieldBaseT<Boolean>>(d);
            // Every field object is created once here and reused by each decode and encode, so the
            // properties never return null.
            TheLevelOfTheSignalSystemResonant1 = new TheLevelOfTheSignalSystemResonant1();
            TheLevelOfTheSignalSystemResonant2 = new TheLevelOfTheSignalSystemResonant2();
            TheLevelOfTheSignalSystemResonant3 = new TheLevelOfTheSignalSystemResonant3();
            TheMinimumLevelOfTheSignalSystemResonant1 = new TheMinimumLevelOfTheSignalSystemResonant1();
            TheMinimumLevelOfTheSignalSystemResonant2 = new TheMinimumLevelOfTheSignalSystemResonant2();
            TheMinimumLevelOfTheSignalSystemResonant3 = new TheMinimumLevelOfTheSignalSystemResonant3();
            TheMaximumLevelOfTheSignalSystemResonant1 = new TheMaximumLevelOfTheSignalSystemResonant1();
            TheMaximumLevelOfTheSignalSystemResonant2 = new TheMaximumLevelOfTheSignalSystemResonant2();
            TheMaximumLevelOfTheSignalSystemResonant3 = new TheMaximumLevelOfTheSignalSystemResonant3();
            DeviceTemperature = new DeviceTemperature();
            TheLevelOfRssi = new TheLevelOfRssi();
            TheLevelOfAfc = new TheLevelOfAfc();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the decrypted body and requires at least 18 bytes, so the last read at offset 17
        /// stays in range. A 17-byte array throws ArgumentOutOfRangeException before any field is
        /// touched. Bytes past 17 are ignored.
        /// </summary>
        protected override void OnDecodeDecryptedData(Byte[] data) {
            if (data.Length < 18) {
                throw new ArgumentOutOfRangeException(nameof(data));
            }
            // All four flag entries get the same offset 4.
            foreach (var i in TestEvents.Values) {
                i.Decode(data, 4);
            }
            // Offsets 5 to 13 each hold one byte, matching data[5]..data[13] in the encoder.
            TheLevelOfTheSignalSystemResonant1.Decode(data, 5);
            TheLevelOfTheSignalSystemResonant2.Decode(data, 6);
            TheLevelOfTheSignalSystemResonant3.Decode(data, 7);
            TheMinimumLevelOfTheSignalSystemResonant1.Decode(data, 8);
            TheMinimumLevelOfTheSignalSystemResonant2.Decode(data, 9);
            TheMinimumLevelOfTheSignalSystemResonant3.Decode(data, 10);
            TheMaximumLevelOfTheSignalSystemResonant1.Decode(data, 11);
            TheMaximumLevelOfTheSignalSystemResonant2.Decode(data, 12);
            TheMaximumLevelOfTheSignalSystemResonant3.Decode(data, 13);
            // The temperature takes offset 14 and the next field starts at 16, so it spans two
            // bytes, 14 and 15.
            DeviceTemperature.Decode(data, 14);
            TheLevelOfRssi.Decode(data, 16);
            TheLevelOfAfc.Decode(data, 17);
        }

        /// <summary>
        /// Builds the unencrypted 18-byte body. For each field, Encode is called only when its Data
        /// is null. Otherwise the Data already there, for example from a previous decode, is copied
        /// as it stands.
        /// </summary>
        protected override Byte[] OnEncodeWithoutEncryption() {
            var data = new Byte[18];
            data[0] = (Byte)CiField;
            data[1] = Acc;
            // These two 0x2F bytes are what VerifyDecryption expects to find at offsets 2 and 3
            // after decryption.
            data[2] = 0x2F;
            data[3] = 0x2F;
            foreach (var i in TestEvents.Values) {
                if (i.Data == null) {
                    i.Encode();
                }
                // data[4] starts at zero from the array allocation, so ORing every flag's first
                // byte leaves the union of their bits. For example, flags giving 0x01 and 0x04
                // produce 0x05.
                data[4] |= i.Data[0];
            }
            if (TheLevelOfTheSignalSystemResonant1.Data == null) {
                TheLevelOfTheSignalSystemResonant1.Encode();
            }
            data[5] = TheLevelOfTheSignalSystemResonant1.Data[0];
            if (TheLevelOfTheSignalSystemResonant2.Data == null) {
                TheLevelOfTheSignalSystemResonant2.Encode();
            }
            data[6] = TheLevelOfTheSignalSystemResonant2.Data[0];
            if (TheLevelOfTheSignalSystemResonant3.Data == null) {
                TheLevelOfTheSignalSystemResonant3.Encode();
            }
            data[7] = TheLevelOfTheSignalSystemResonant3.Data[0];
            if (TheMinimumLevelOfTheSignalSystemResonant1.Data == null) {
                TheMinimumLevelOfTheSignalSystemResonant1.Encode();
            }
            data[8] = TheMinimumLevelOfTheSignalSystemResonant1.Data[0];
            if (TheMinimumLevelOfTheSignalSystemResonant2.Data == null) {
                TheMinimumLevelOfTheSignalSystemResonant2.Encode();
            }
            data[9] = TheMinimumLevelOfTheSignalSystemResonant2.Data[0];
            if (TheMinimumLevelOfTheSignalSystemResonant3.Data == null) {
                TheMinimumLevelOfTheSignalSystemResonant3.Encode();
            }
            data[10] = TheMinimumLevelOfTheSignalSystemResonant3.Data[0];
            if (TheMaximumLevelOfTheSignalSystemResonant1.Data == null) {
                TheMaximumLevelOfTheSignalSystemResonant1.Encode();
            }
            data[11] = TheMaximumLevelOfTheSignalSystemResonant1.Data[0];
            if (TheMaximumLevelOfTheSignalSystemResonant2.Data == null) {
                TheMaximumLevelOfTheSignalSystemResonant2.Encode();
            }
            data[12] = TheMaximumLevelOfTheSignalSystemResonant2.Data[0];
            if (TheMaximumLevelOfTheSignalSystemResonant3.Data == null) {
                TheMaximumLevelOfTheSignalSystemResonant3.Encode();
            }
            data[13] = TheMaximumLevelOfTheSignalSystemResonant3.Data[0];
            if (DeviceTemperature.Data == null) {
                DeviceTemperature.Encode();
            }
            // CopyTo writes the whole Data array from index 14. Bytes 16 and 17 are written after
            // it, matching the two-byte slot 14–15 used on decode.
            DeviceTemperature.Data.CopyTo(data, 14);
            if (TheLevelOfRssi.Data == null) {
                TheLevelOfRssi.Encode();
            }
            data[16] = TheLevelOfRssi.Data[0];
            if (TheLevelOfAfc.Data == null) {
                TheLevelOfAfc.Encode();
            }
            data[17] = TheLevelOfAfc.Data[0];
            return data;
        }

        /// <summary>
        /// Reports offset 2 to the base class. Bytes 2 and 3 are the positions VerifyDecryption
        /// checks.
        /// </summary>
        protected override Int32 EncryptionStartIndex => 2;

        /// <summary>
        /// If either marker byte is not 0x2F, the decrypted bytes are treated as the result of a
        /// wrong key and an invalid-key exception is thrown.
        /// </summary>
        protected override void VerifyDecryption(Byte[] data) {
            if (data[2] != 0x2F || data[3] != 0x2F) {
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
            }
        }

        #endregion
    }
}
