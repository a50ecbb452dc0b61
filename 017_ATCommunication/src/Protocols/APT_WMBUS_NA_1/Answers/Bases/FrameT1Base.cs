/*
 * Maps a 19-byte plain payload onto status flags, pulse counts and timestamps, and back again.
 * OnDecodeDecryptedData reads each field object from a fixed offset, and OnEncodeWithoutEncryption
 * writes the same layout. Encoding OR-s together the parts that share bytes 2, 4, 13, 17 and 18.
 * Both directions go through the field objects' Decode, Encode and Data members, so a field
 * decoded earlier keeps its Data and is written back unchanged. VerifyDecryption accepts a payload
 * only if byte 3 equals AesVerify and the top two bits of byte 4 are clear.
 */
using Apt.Utils.Collections.Dictionaries;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Prototypes;

using System;
using System.Collections.Generic;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.Bases
{
    public abstract class FrameT1Base : AnswerBase
    {
        public bool IsStorageSleepModeOff { get; private set; }
        public bool IsBidirectionalCommunicationLocked { get; private set; }
        public bool SummerTime { get; private set; }
        /// <summary>
        /// Each value is a field object updated in place by Decode. Constructor numbers 7, 6, 3, 2
        /// and 0 each appear twice, but the paired entries are read from different bytes: byte 2 or
        /// 17 against byte 18.
        /// </summary>
        public IDictionary<EventCodes, IsStoredFlagSet> StoredEvents { get; } = new ReadOnlyDictionary<EventCodes, IsStoredFlagSet>(new Dictionary<EventCodes, IsStoredFlagSet>()
        {
            { EventCodes.MagneticFieldFlag, new IsStoredFlagSet(2) },
            { EventCodes.VersionChecksumError, new IsStoredFlagSet(7) },
            { EventCodes.LeakageFlag, new IsStoredFlagSet(6) },
            { EventCodes.OvercurrentFlag, new IsStoredFlagSet(3) },
            { EventCodes.EEPROMdataError, new IsStoredFlagSet(0) },
            { EventCodes.BatteryLow, new IsStoredFlagSet(7) },
            { EventCodes.MissingVoltage, new IsStoredFlagSet(6) },
            { EventCodes.SabotageFlag, new IsStoredFlagSet(5) },
            { EventCodes.BackflowFlag, new IsStoredFlagSet(4) },
            { EventCodes.OverflowFlag, new IsStoredFlagSet(3) },
            { EventCodes.RTCResetFlag, new IsStoredFlagSet(2) },
            { EventCodes.PowerFailure, new IsStoredFlagSet(1) },
            { EventCodes.HardwareError, new IsStoredFlagSet(0) }
        });
        /// <summary>
        /// All seven current flags are read from and written to byte 17, which also carries the
        /// stored EEPROMdataError flag.
        /// </summary>
        public IDictionary<EventCodes, IsCurrentFlagSet> CurrentEvents { get; } = new ReadOnlyDictionary<EventCodes, IsCurrentFlagSet>(new Dictionary<EventCodes, IsCurrentFlagSet>()
        {
            { EventCodes.BatteryLow, new IsCurrentFlagSet(7) },
            { EventCodes.MissingVoltage, new IsCurrentFlagSet(6) },
            { EventCodes.SabotageFlag, new IsCurrentFlagSet(5) },
            { EventCodes.BackflowFlag, new IsCurrentFlagSet(4) },
            { EventCodes.OverflowFlag, new IsCurrentFlagSet(3) },
            { EventCodes.RTCResetFlag, new IsCurrentFlagSet(2) },
            { EventCodes.PowerFailure, new IsCurrentFlagSet(1) }
        });
        public DeviceDateTime DeviceDateTime { get; } = new DeviceDateTime();
        public VPerRev VPerRev { get; } = new VPerRev(4);
        public NumberOfPulses NumberOfPulses { get; } = new NumberOfPulses();
        public StoredReadDateTimeDifference StoredReadDateTimeDifference { get; } = new StoredReadDateTimeDifference();
        public NumberOfPulses1 StoredReadNumberOfPulses { get; } = new NumberOfPulses1();
        /// <summary>
        /// Set only on decode, from DeviceDateTime and StoredReadDateTimeDifference;
        /// OnEncodeWithoutEncryption does not write it.
        /// </summary>
        public DateTime StoredReadDateTime { get; private set; }

        /// <summary>
        /// Acc starts at 0 and is replaced when OnDecodeHeader runs.
        /// </summary>
        public FrameT1Base(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, CiFieldTypes ciField)
            : base(cryptoEngine, cryptographicKey, address, 0, ciField)
        {
            // Nothing else to do here
        }

        /// <summary>
        /// Several fields decode from the same offset (2, 4, 17, 18). Each field object must
        /// therefore take only its own bits of that shared byte.
        /// </summary>
        protected override void OnDecodeDecryptedData(byte[] data)
        {
            if (data.Length < 19)
                throw new ArgumentOutOfRangeException(nameof(data));

            this.StoredEvents[EventCodes.VersionChecksumError].Decode(data, 2);
            this.StoredEvents[EventCodes.LeakageFlag].Decode(data, 2);

            // Bits 0x20, 0x10 and 0x01 of byte 2 are plain properties; the other flags in that
            // byte come from the event field objects.
            this.IsStorageSleepModeOff      = (data[2] & 0x20) != 0;
            this.IsBidirectionalCommunicationLocked = (data[2] & 0x10) != 0;
            
            this.StoredEvents[EventCodes.OvercurrentFlag].Decode(data, 2);

            this.SummerTime         = (data[2] & 0x01) != 0;

            this.StoredEvents[EventCodes.MagneticFieldFlag].Decode(data, 2);
            // VPerRev and NumberOfPulses both start at byte 4. VerifyDecryption requires bits 0x80
            // and 0x40 of that byte to be zero.
            this.VPerRev.Decode(data, 4);
            this.NumberOfPulses.Decode(data, 4);
            this.DeviceDateTime.Decode(data, 8);
            this.StoredReadDateTimeDifference.Decode(data, 12);
            // This must follow both decodes above. The difference counts hours back from device
            // time: a device time of 10:00 with a difference of 3 gives 07:00.
            this.StoredReadDateTime = this.DeviceDateTime.Value.AddHours((double)-this.StoredReadDateTimeDifference.Value);
            this.StoredReadNumberOfPulses.Decode(data, 13);

            this.CurrentEvents[EventCodes.BatteryLow].Decode(data, 17);
            this.CurrentEvents[EventCodes.MissingVoltage].Decode(data, 17);
            this.CurrentEvents[EventCodes.SabotageFlag].Decode(data, 17);
            this.CurrentEvents[EventCodes.BackflowFlag].Decode(data, 17);
            this.CurrentEvents[EventCodes.OverflowFlag].Decode(data, 17);
            this.CurrentEvents[EventCodes.RTCResetFlag].Decode(data, 17);
            this.CurrentEvents[EventCodes.PowerFailure].Decode(data, 17);
            this.StoredEvents[EventCodes.EEPROMdataError].Decode(data, 17);
            this.StoredEvents[EventCodes.BatteryLow].Decode(data, 18);
            this.StoredEvents[EventCodes.MissingVoltage].Decode(data, 18);
            this.StoredEvents[EventCodes.SabotageFlag].Decode(data, 18);
            this.StoredEvents[EventCodes.BackflowFlag].Decode(data, 18);
            this.StoredEvents[EventCodes.OverflowFlag].Decode(data, 18);
            this.StoredEvents[EventCodes.RTCResetFlag].Decode(data, 18);
            this.StoredEvents[EventCodes.PowerFailure].Decode(data, 18);
            this.StoredEvents[EventCodes.HardwareError].Decode(data, 18);
        }

        /// <summary>
        /// Builds the 19-byte plain payload with byte positions mirroring OnDecodeDecryptedData.
        /// Byte 3 is set to AesVerify for VerifyDecryption.
        /// </summary>
        protected override byte[] OnEncodeWithoutEncryption()
        {
            byte[] data = new byte[19];
            
            data[0] = (byte)this.CiField;
            data[1] = this.Acc;

            // Only fields whose Data is null are encoded from their values. A field that already
            // holds Data, for example from an earlier decode, is copied as it is.
            foreach(IsStoredFlagSet isStoredFlag in this.StoredEvents.Values)
                if (isStoredFlag.Data == null)
                    isStoredFlag.Encode();

            foreach (IsCurrentFlagSet isCurrentFlag in this.CurrentEvents.Values)
                if (isCurrentFlag.Data == null)
                    isCurrentFlag.Encode();

            // Byte 2 starts from one flag's byte, and every later part is OR-ed in. The encoded
            // bytes must use separate bits, or the flags merge.
            data[2] = this.StoredEvents[EventCodes.VersionChecksumError].Data[0];
            data[2] |= this.StoredEvents[EventCodes.LeakageFlag].Data[0];

            if (this.IsStorageSleepModeOff)
                data[2] |= 0x20;

            if (this.IsBidirectionalCommunicationLocked)
                data[2] |= 0x10;

            data[2] |= this.StoredEvents[EventCodes.OvercurrentFlag].Data[0];

            if (this.SummerTime)
                data[2] |= 0x01;

            data[2] |= this.StoredEvents[EventCodes.MagneticFieldFlag].Data[0];

            data[3] = AesVerify; // Fields.DecryptionVerification

            if (this.VPerRev.Data == null)
                this.VPerRev.Encode();

            // The plain assignment must come before NumberOfPulses' first byte is OR-ed in; done
            // the other way round, it would overwrite those bits.
            data[4] = this.VPerRev.Data[0];

            if (this.NumberOfPulses.Data == null)
                this.NumberOfPulses.Encode();

            data[4] |= this.NumberOfPulses.Data[0];
            data[5] = this.NumberOfPulses.Data[1];
            data[6] = this.NumberOfPulses.Data[2];
            data[7] = this.NumberOfPulses.Data[3];

            if (this.DeviceDateTime.Data == null)
                this.DeviceDateTime.Encode();

            data[8] = this.DeviceDateTime.Data[0];
            data[9] = this.DeviceDateTime.Data[1];
            data[10] = this.DeviceDateTime.Data[2];
            data[11] = this.DeviceDateTime.Data[3];

            if (this.StoredReadDateTimeDifference.Data == null)
                this.StoredReadDateTimeDifference.Encode();

            data[12] = this.StoredReadDateTimeDifference.Data[0];
            data[13] = this.StoredReadDateTimeDifference.Data[1];

            if (this.StoredReadNumberOfPulses.Data == null)
                this.StoredReadNumberOfPulses.Encode();

            // Byte 13 already holds the second byte of the time difference, so the pulse count's
            // first byte is OR-ed onto it.
            data[13] |= this.StoredReadNumberOfPulses.Data[0];
            data[14] = this.StoredReadNumberOfPulses.Data[1];
            data[15] = this.StoredReadNumberOfPulses.Data[2];
            data[16] = this.StoredReadNumberOfPulses.Data[3];

            // Byte 17 gathers the seven current flags plus EEPROMdataError, and byte 18 the eight
            // other stored flags, matching the decode offsets.
            data[17] = this.CurrentEvents[EventCodes.BatteryLow].Data[0];
            data[17] |= this.CurrentEvents[EventCodes.MissingVoltage].Data[0];
            data[17] |= this.CurrentEvents[EventCodes.SabotageFlag].Data[0];
            data[17] |= this.CurrentEvents[EventCodes.BackflowFlag].Data[0];
            data[17] |= this.CurrentEvents[EventCodes.OverflowFlag].Data[0];
            data[17] |= this.CurrentEvents[EventCodes.RTCResetFlag].Data[0];
            data[17] |= this.CurrentEvents[EventCodes.PowerFailure].Data[0];
            data[17] |= this.StoredEvents[EventCodes.EEPROMdataError].Data[0];

            data[18] = this.StoredEvents[EventCodes.BatteryLow].Data[0];
            data[18] |= this.StoredEvents[EventCodes.MissingVoltage].Data[0];
            data[18] |= this.StoredEvents[EventCodes.SabotageFlag].Data[0];
            data[18] |= this.StoredEvents[EventCodes.BackflowFlag].Data[0];
            data[18] |= this.StoredEvents[EventCodes.OverflowFlag].Data[0];
            data[18] |= this.StoredEvents[EventCodes.RTCResetFlag].Data[0];
            data[18] |= this.StoredEvents[EventCodes.PowerFailure].Data[0];
            data[18] |= this.StoredEvents[EventCodes.HardwareError].Data[0];

            return data;
        }

        /// <summary>
        /// Overrides AnswerBase's 2 with 3. Byte 3, which VerifyDecryption checks, is the first
        /// byte at or past this index.
        /// </summary>
        protected override int EncryptionStartIndex
        {
            get { return 3; }
        }

        protected override void VerifyDecryption(byte[] data)
        {
            // No other bytes are checked here.
            if (data[3] != AesVerify || (data[4] & 0x80) != 0 || (data[4] & 0x40) != 0)
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
        }
    }
}
