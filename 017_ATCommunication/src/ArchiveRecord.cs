/*
 * Turns a raw archive entry into typed fields. The constructor just calls Decode, which reads a
 * 32-bit meter state, a 16-bit flag word split into one bit and three alarm fields, and two 16-bit
 * error counters.
 */
using System;using AT.Conversion; namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data{ public class ArchiveRecord    { 

        public uint MeterState {get; private set; } 
        public uint WorkWithError {get; private set; }
        public uint ConsumptionWithError {get; private set; }
        public bool Ad {get; private set; } 
        public byte Alarm1St {get; private set; } 
        public byte Alarm2Nd {get; private set; } 
        public byte AlarmMagneticField {get; private set; }

        public ArchiveRecord(byte[] data)
        {   Decode(data);        } 
        
        /// <summary>
        /// Reads offsets 0, 4, 6 and 8, so data needs at least ten bytes; being public, it can be
        /// called again to overwrite every property of the same object.
        /// </summary>
        public void Decode(byte[] data)
        {
            MeterState = BitConverterExtension.ToUInt32(data, 0, false);
            var flag = BitConverterExtension.ToUInt16(data,4,false);
            // Bit 15 of the flag word is Ad. The three alarm values are five-bit fields taken at
            // shifts 10, 5 and 0.
            Ad = (flag & 0x8000) > 0;
            Alarm1St = (byte)((flag >> 10) & 0x1F);
            Alarm2Nd = (byte)((flag >> 5) & 0x1F);
            AlarmMagneticField = (byte)(flag & 0x1F);
            WorkWithError = BitConverterExtension.ToUInt16(data,6, false);
            ConsumptionWithError = BitConverterExtension.ToUInt16(data, 8, false);
        }
    }
}
