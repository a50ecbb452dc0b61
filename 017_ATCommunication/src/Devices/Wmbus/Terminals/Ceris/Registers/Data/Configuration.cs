/*
 * Holds device configuration values as settable properties, with logic only around two packed
 * words and one status flag. FlagiIMiesiaceP and FlagiIMiesiaceP2 each carry a profile in the low
 * four bits and a Months value in the upper twelve bits. The MiesiaceP/ProfileP pairs each read or
 * rewrite one part while keeping the other. The AllowT1FrameProfileChange bit of Status can be
 * turned on only through the internal AllowT1ProfileChange setter, because the public Status
 * setter strips that bit. Outside this assembly a caller can therefore change the months but not
 * the profile or that flag.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data
{
    public class Configuration
    {
        #region Public properties

        /// <summary>
        /// Stored exactly as assigned, without the ToLocalTime conversion that the date setters in
        /// Basic apply.
        /// </summary>
        public DateTime DataCzas { get; set; }
        public byte DzienB { get; set; }
        public byte MiesiacB { get; set; }
        public byte DzienLp { get; set; }
        public byte MiesiacLp { get; set; }
        public byte DzienLk { get; set; }
        public byte MiesiacLk { get; set; }
        public byte DzienKp { get; set; }
        public byte MiesiacKp { get; set; }
        public byte DzienKk { get; set; }
        public byte MiesiacKk { get; set; }
        public byte DzienS { get; set; }
        public byte MiesiacS { get; set; }
        public byte RokS { get; set; }
        public ushort Kc { get; set; }
        public ushort Kq { get; set; }
        public byte N { get; set; }
        public byte Rm { get; set; }
        public byte OdGodzinyP { get; set; }
        public byte DoGodzinyP { get; set; }
        public byte DniTygodniaP { get; set; }
        public byte OdstepyP { get; set; }
        public ushort KluczPrywatny { get; set; }
        public byte T2 { get; set; }

        private ConfigurationStatus _status;
        public ConfigurationStatus Status
        {
            get { return _status; }
            // Order matters: assigning Status clears the allow flag, so AllowT1ProfileChange must
            // be set after Status, not before. For example, Status = X | AllowT1FrameProfileChange
            // stores X alone.
            set { _status = value & ~ConfigurationStatus.AllowT1FrameProfileChange; }
        }

        /// <summary>
        /// Write-only, with no getter, so the flag can be read back only through Status.
        /// </summary>
        internal bool AllowT1ProfileChange
        {
            set
            {
                if(value)
                {
                    _status |= ConfigurationStatus.AllowT1FrameProfileChange;
                }
                else
                {
                    _status &= ~ConfigurationStatus.AllowT1FrameProfileChange;
                }
            }
        }

        public byte Tzz { get; set; }
        public byte TzzDelta { get; set; }
        public byte Tzl { get; set; }
        public byte TzlDelta { get; set; }
        public byte TlDelta { get; set; }
        public byte Kw { get; set; }
        public byte Ac { get; set; }
        public byte CylkHS { get; set; }
        public byte startGodzina { get; set; }
        public byte startMinuta { get; set; }
        public UInt32 ID { get; set; }
        public ushort FlagiIMiesiaceP { get; internal set; }
        public Months MiesiaceP
        {
            // Example: FlagiIMiesiaceP = 0x1235 gives MiesiaceP 0x1230 and ProfileP 5. Setting
            // ProfileP to 2 then yields 0x1232, and setting MiesiaceP to 0x0400 after that yields
            // 0x0402.
            get { return (Months)(FlagiIMiesiaceP & 0xFFF0); }
            // The setter replaces the month bits and keeps the profile nibble.
            set { FlagiIMiesiaceP = (ushort)((FlagiIMiesiaceP & 0x0F) | (ushort)value); }
        }
        public T1FrameProfiles ProfileP
        {
            get { return (T1FrameProfiles)(FlagiIMiesiaceP & 0x0F); }
            // The setter replaces the profile nibble and keeps the month bits.
            internal set { FlagiIMiesiaceP = (ushort)((FlagiIMiesiaceP & 0xFFF0) | (ushort)value); }
        }
        public byte OdGodzinyP2 { get; set; }
        public byte DoGodzinyP2 { get; set; }
        public byte DniTygodniaP2 { get; set; }
        public byte OdstepyP2 { get; set; }
        /// <summary>
        /// Second packed word, split by MiesiaceP2 and ProfileP2 with the same 0xFFF0 and 0x0F
        /// masks as the first word.
        /// </summary>
        public ushort FlagiIMiesiaceP2 { get; internal set; }
        public Months MiesiaceP2
        {
            get { return (Months)(FlagiIMiesiaceP2 & 0xFFF0); }
            // Same behaviour as the first months property.
            set { FlagiIMiesiaceP2 = (ushort)((FlagiIMiesiaceP2 & 0x0F) | (ushort)value); }
        }
        public T1FrameProfiles ProfileP2
        {
            get { return (T1FrameProfiles)(FlagiIMiesiaceP2 & 0x0F); }
            internal set { FlagiIMiesiaceP2 = (ushort)((FlagiIMiesiaceP2 & 0xFFF0) | (ushort)value); }
        }
        public Settings Ustawienia { get; set; }
        public Alarms Alarmy { get; set; }
        public byte LcdProfile { get; set; }
        public uint Firmware { get; set; }
        public ushort Bootloader { get; set; }
        public byte Hardware { get; set; }
        public bool ToDevice { get; set; }

        #endregion
    }

}
