/*
 * Decodes and encodes a fixed 19-byte NORTAREN T1 answer. Byte 0 is the CI field, byte 1 is Acc,
 * byte 2 mixes stored-event flags with status bits, and byte 3 is a 0x2F marker. Bytes 4–7 hold
 * VPerRev and the pulse count, 8–11 the device clock, 12–16 the stored-read time difference and
 * pulse count, and 17–18 the current and stored event flags. Several field objects share one byte,
 * so decoding hands each the same index and encoding ORs their first Data bytes together. The
 * stored-read time is rebuilt from the device clock minus the difference, so the clock is decoded
 * first.
 */
using System;
using System.Collections.Generic;

using AT.Communication.Protocols.NORTAREN.Answers.Bases;
using AT.Communication.Protocols.NORTAREN.Data;
using AT.Communication.Protocols.NORTAREN.Fields.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Prototypes;
using Apt.Utils.Collections.Dictionaries;

namespace AT.Communication.Protocols.NORTAREN.Answers.Bases
{
    public abstract class FrameT1Base : AnswerBase
    {
        public Fields.DeviceDateTime DeviceDateTime { get; }
        
        public bool IsStorageSleepModeOff { get; private set; }
        public bool IsBidirectionalCommunicationLocked { get; private set; }

        public bool SummerTime { get; private set; }

        /// <summary>
        /// Keyed by event. Several events reuse the same constructor number (WaterFlow and NoFlow
        /// both use 7) because they are decoded from different bytes, 2 and 18.
        /// </summary>
        public IDictionary<EventCodes, Fields.IsStoredFlagSet> StoredEvents { get; }
        /// <summary>
        /// Holds only the seven current events decoded from byte 17. MeterTampering also lives in
        /// byte 17 but is a stored event, so it sits in StoredEvents.
        /// </summary>
        public IDictionary<EventCodes, Fields.IsCurrentFlagSet> CurrentEvents { get; }

        public Fields.VPerRev VPerRev { get; }
        public Fields.NumberOfPulses NumberOfPulses { get; }
        /// <summary>
        /// Derived rather than read from the frame: set in OnDecodeDecryptedData from
        /// DeviceDateTime and StoredReadDateTimeDifference, and not written by
        /// OnEncodeWithoutEncryption.
        /// </summary>
        public DateTime StoredReadDateTime { get; private set; }
        public Fields.StoredReadDateTimeDifference StoredReadDateTimeDifference { get; }
        public Fields.NumberOfPulses1 StoredReadNumberOfPulses { get; }


        /// <summary>
        /// Acc starts as 0 and is only replaced when a header is decoded. Every field object is
        /// created here, and the get-only properties keep them assigned for decode and encode.
        /// </summary>
        public FrameT1Base(CryptoEngineBase cryptoEngine, 
            byte[] cryptographicKey,
            Address address,
            CiFieldTypes ciField)
            : base(cryptoEngine, cryptographicKey , address, acc: default(byte), ciField: ciField)
        {
            this.DeviceDateTime = new Fields.DeviceDateTime();
            // The decode and encode methods index this dictionary by fixed keys, so every event
            // they name must be added here. The 13 keys must stay distinct for the Dictionary
            // initializer.
            this.StoredEvents = new ReadOnlyDictionary<EventCodes, Fields.IsStoredFlagSet>(
                new Dictionary<EventCodes, Fields.IsStoredFlagSet>()
                {
                    {EventCodes.Overflow, new Fields.IsStoredFlagSet(2)},
                    {EventCodes.WaterFlow, new Fields.IsStoredFlagSet(7)},
                    {EventCodes.DryPipeOrLowPressure, new Fields.IsStoredFlagSet(6)},
                    {EventCodes.MajorLeakage, new Fields.IsStoredFlagSet(3)},
                    {EventCodes.MeterTampering, new Fields.IsStoredFlagSet(0)},

                    {EventCodes.NoFlow, new Fields.IsStoredFlagSet(7)},
                    {EventCodes.BatteryAutonomyCounterHasReached0, new Fields.IsStoredFlagSet(6)},
                    {EventCodes.NISTInternalStorageOrCommunicationError, new Fields.IsStoredFlagSet(5)},
                    {EventCodes.SignalStrengthError, new Fields.IsStoredFlagSet(4)},
                    {EventCodes.MinorLeakage, new Fields.IsStoredFlagSet(3)},
                    {EventCodes.BackFlow, new Fields.IsStoredFlagSet(2)},
                    {EventCodes.CommunicationModuleRemovedForMoreThan10min, new Fields.IsStoredFlagSet(1)},
                    {EventCodes.TransmissionFalure, new Fields.IsStoredFlagSet(0)}
                });

            this.CurrentEvents = new ReadOnlyDictionary<EventCodes, Fields.IsCurrentFlagSet>(
                new Dictionary<EventCodes, Fields.IsCurrentFlagSet>()
                {
                    {EventCodes.NoFlow, new Fields.IsCurrentFlagSet(7)},
                    {EventCodes.BatteryAutonomyCounterHasReached0, new Fields.IsCurrentFlagSet(6)},
                    {EventCodes.NISTInternalStorageOrCommunicationError, new Fields.IsCurrentFlagSet(5)},
                    {EventCodes.SignalStrengthError, new Fields.IsCurrentFlagSet(4)},
                    {EventCodes.MinorLeakage, new Fields.IsCurrentFlagSet(3)},
                    {EventCodes.BackFlow, new Fields.IsCurrentFlagSet(2)},
                    {EventCodes.CommunicationModuleRemovedForMoreThan10min, new Fields.IsCurrentFlagSet(1)}
                });

            // Built with 4, while ReadStoredReadings builds its VPerRev with 6. This field and
            // NumberOfPulses both decode from byte 4.
            this.VPerRev = new Fields.VPerRev(4);
            this.NumberOfPulses = new Fields.NumberOfPulses();
            this.StoredReadDateTimeDifference = new Fields.StoredReadDateTimeDifference();
            this.StoredReadNumberOfPulses = new Fields.NumberOfPulses1();
            
        }


        /// <summary>
        /// Requires at least 19 bytes. The length is checked before any index is read, so a short
        /// buffer throws ArgumentOutOfRangeException.
        /// </summary>
        protected override void OnDecodeDecryptedData(byte[] data)
        {
            if (data.Length < 19)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // Byte 2 is shared: four stored-event flags decode from it. The code itself reads bit
            // 0x20 as sleep mode off, 0x10 as the bidirectional lock and 0x01 as summer time.
            this.StoredEvents[EventCodes.WaterFlow].Decode(data, index: 2);
            this.StoredEvents[EventCodes.DryPipeOrLowPressure].Decode(data, index: 2);

            this.IsStorageSleepModeOff = (data[2] & 0x20) != 0;
            this.IsBidirectionalCommunicationLocked = (data[2] & 0x10) != 0;

            this.StoredEvents[EventCodes.MajorLeakage].Decode(data, index: 2);
            this.SummerTime = (data[2] & 0x01) != 0;
            this.StoredEvents[EventCodes.Overflow].Decode(data, index: 2);

            this.VPerRev.Decode(data, index: 4);
            this.NumberOfPulses.Decode(data, index: 4);


            // Must come before the stored-read time below, which reads DeviceDateTime.Value.
            this.DeviceDateTime.Decode(data, index: 8);


            this.StoredReadDateTimeDifference.Decode(data, index: 12);
            // Example: a device clock of 14:00 and a difference of 30 gives a stored-read time of
            // 08:00 on the previous day.
            this.StoredReadDateTime = this.DeviceDateTime.Value
                .AddHours(-this.StoredReadDateTimeDifference.Value);

            // Starts at byte 13, the second byte of the difference field, so the two fields share
            // that byte.
            this.StoredReadNumberOfPulses.Decode(data, index: 13);

            // Byte 17 carries seven current-event flags plus the stored MeterTampering flag; byte
            // 18 carries the remaining eight stored flags.
            this.CurrentEvents[EventCodes.NoFlow].Decode(data, index: 17);
            this.CurrentEvents[EventCodes.BatteryAutonomyCounterHasReached0].Decode(data, index: 17);
            this.CurrentEvents[EventCodes.NISTInternalStorageOrCommunicationError].Decode(data, index: 17);
            this.CurrentEvents[EventCodes.SignalStrengthError].Decode(data, index: 17);
            this.CurrentEvents[EventCodes.MinorLeakage].Decode(data, index: 17);
            this.CurrentEvents[EventCodes.BackFlow].Decode(data, index: 17);
            this.CurrentEvents[EventCodes.CommunicationModuleRemovedForMoreThan10min].Decode(data, index: 17);

            this.StoredEvents[EventCodes.MeterTampering].Decode(data, index: 17);

            this.StoredEvents[EventCodes.NoFlow].Decode(data, index: 18);
            this.StoredEvents[EventCodes.BatteryAutonomyCounterHasReached0].Decode(data, index: 18);
            this.StoredEvents[EventCodes.NISTInternalStorageOrCommunicationError].Decode(data, index: 18);
            this.StoredEvents[EventCodes.SignalStrengthError].Decode(data, index: 18);
            this.StoredEvents[EventCodes.MinorLeakage].Decode(data, index: 18);
            this.StoredEvents[EventCodes.BackFlow].Decode(data, index: 18);
            this.StoredEvents[EventCodes.CommunicationModuleRemovedForMoreThan10min].Decode(data, index: 18);
            this.StoredEvents[EventCodes.TransmissionFalure].Decode(data, index: 18);
        }

        /// <summary>
        /// Builds the plain 19-byte frame. Any field whose Data is still null is encoded first;
        /// otherwise its existing Data bytes are used.
        /// </summary>
        protected override byte[] OnEncodeWithoutEncryption()
        {
            byte[] data = new byte[19];
            data[0] = (byte)this.CiField;
            data[1] = this.Acc;

            foreach (Fields.IsStoredFlagSet reading in this.StoredEvents.Values)
            {
                if (reading.Data == null)
                {
                    reading.Encode();
                }
            }

            foreach (Fields.IsCurrentFlagSet reading in this.CurrentEvents.Values)
            {
                if (reading.Data == null)
                {
                    reading.Encode();
                }
            }

            // Shared bytes are built with OR, so each field packed into byte 2 (and likewise bytes
            // 4, 13, 17 and 18) must leave the other fields' bits at zero in its Data[0].
            data[2] = this.StoredEvents[EventCodes.WaterFlow].Data[0];
            data[2] |= this.StoredEvents[EventCodes.DryPipeOrLowPressure].Data[0];
            if (this.IsStorageSleepModeOff)
            {
                data[2] |= 0x20;
            }
            if (this.IsBidirectionalCommunicationLocked)
            {
                data[2] |= 0x10;
            }
            data[2] |= this.StoredEvents[EventCodes.MajorLeakage].Data[0];
            if (this.SummerTime)
            {
                data[2] |= 0x01;
            }
            data[2] |= this.StoredEvents[EventCodes.Overflow].Data[0];

            // Fixed marker that VerifyDecryption expects at byte 3.
            data[3] = 0x2F;

            if (this.VPerRev.Data == null)
            {
                this.VPerRev.Encode();
            }
            data[4] = this.VPerRev.Data[0];
            if (this.NumberOfPulses.Data == null)
            {
                this.NumberOfPulses.Encode();
            }
            data[4] |= this.NumberOfPulses.Data[0];
            // NumberOfPulses supplies four bytes; its first byte is merged into byte 4 with
            // VPerRev.
            data[5] = this.NumberOfPulses.Data[1];
            data[6] = this.NumberOfPulses.Data[2];
            data[7] = this.NumberOfPulses.Data[3];

            if (this.DeviceDateTime.Data == null)
            {
                this.DeviceDateTime.Encode();
            }
            data[8] = this.DeviceDateTime.Data[0];
            data[9] = this.DeviceDateTime.Data[1];
            data[10] = this.DeviceDateTime.Data[2];
            data[11] = this.DeviceDateTime.Data[3];

            if (this.StoredReadDateTimeDifference.Data == null)
            {
                this.StoredReadDateTimeDifference.Encode();
            }
            // The difference field's second byte and the first byte of StoredReadNumberOfPulses
            // are merged into byte 13.
            data[12] = this.StoredReadDateTimeDifference.Data[0];
            data[13] = this.StoredReadDateTimeDifference.Data[1];
            if (this.StoredReadNumberOfPulses.Data == null)
            {
                this.StoredReadNumberOfPulses.Encode();
            }
            data[13] |= this.StoredReadNumberOfPulses.Data[0];
            data[14] = this.StoredReadNumberOfPulses.Data[1];
            data[15] = this.StoredReadNumberOfPulses.Data[2];
            data[16] = this.StoredReadNumberOfPulses.Data[3];

            data[17] = this.CurrentEvents[EventCodes.NoFlow].Data[0];
            data[17] |= this.CurrentEvents[EventCodes.BatteryAutonomyCounterHasReached0].Data[0];
            data[17] |= this.CurrentEvents[EventCodes.NISTInternalStorageOrCommunicationError].Data[0];
            data[17] |= this.CurrentEvents[EventCodes.SignalStrengthError].Data[0];
            data[17] |= this.CurrentEvents[EventCodes.MinorLeakage].Data[0];
            data[17] |= this.CurrentEvents[EventCodes.BackFlow].Data[0];
            data[17] |= this.CurrentEvents[EventCodes.CommunicationModuleRemovedForMoreThan10min].Data[0];
            data[17] |= this.StoredEvents[EventCodes.MeterTampering].Data[0];

            data[18] = this.StoredEvents[EventCodes.NoFlow].Data[0];
            data[18] |= this.StoredEvents[EventCodes.BatteryAutonomyCounterHasReached0].Data[0];
            data[18] |= this.StoredEvents[EventCodes.NISTInternalStorageOrCommunicationError].Data[0];
            data[18] |= this.StoredEvents[EventCodes.SignalStrengthError].Data[0];
            data[18] |= this.StoredEvents[EventCodes.MinorLeakage].Data[0];
            data[18] |= this.StoredEvents[EventCodes.BackFlow].Data[0];
            data[18] |= this.StoredEvents[EventCodes.CommunicationModuleRemovedForMoreThan10min].Data[0];
            data[18] |= this.StoredEvents[EventCodes.TransmissionFalure].Data[0];

            return data;
        }



        #region ManufacturerSpecificAppDataBase

        /// <summary>
        /// AnswerBase returns 2. Returning 3 keeps byte 2, the flags byte, ahead of this index
        /// together with the CI and Acc bytes.
        /// </summary>
        protected override int EncryptionStartIndex
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// Throws the invalid-key exception unless byte 3 is the 0x2F marker and the two top bits
        /// of byte 4 are clear, which is the shape an encoded frame has.
        /// </summary>
        protected override void VerifyDecryption(byte[] data)
        {
            if (data[3] != 0x2F || (data[4] & 0x80) != 0 || (data[4] & 0x40) != 0)
            {
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
            }
        }

        #endregion ManufacturerSpecificAppDataBase
    }
}
