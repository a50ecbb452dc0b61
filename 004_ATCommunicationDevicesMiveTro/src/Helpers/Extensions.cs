/*
 * Provides two helpers. One maps a supported device type id to a software number byte; the other
 * resets a configuration's settings number when a set of written registers touches the energy
 * profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.MiveTro.ManufacturerSpecificStructures;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Helpers
{
    public static class Extensions
    {
        private readonly static HashSet<int> SupportedDeviceTypes = new HashSet<int> { 362, 363 };
        private readonly static HashSet<Register> EnergyProfileRegisters = new HashSet<Register> { Register.AverageDurationPeriod, Register.Autoreset, Register.EventsLogic, Register.OptoDetectorsThresholdsRanges, Register.EventEmittingRanges, Register.Properties, Register.AdcThreshold, Register.TransmissionSettings };

        /// <summary>
        /// Indicates the supported SW number element according to devices type id
        /// </summary>
        public static byte GetSw(int deviceTypeId)
        {
            if (!SupportedDeviceTypes.Contains(deviceTypeId))
            {
                throw new ArgumentOutOfRangeException(nameof(deviceTypeId));
            }

            // 0x16B is 363, so type 363 yields 27 and the only other supported type, 362, yields
            // 26.
            return deviceTypeId == 0x16B ? (byte)27 : (byte)26;
        }

        public static void SetUserEnergyProfileCorrupt(this Configuration configuration, Register[] registers)
        {
            // Returns early unless at least one register belongs to the energy profile set; an
            // empty array also returns here, because All is true when there are no elements.
            if (registers.All(a => !EnergyProfileRegisters.Contains(a)))
            {
                return;
            }

            // A single match is enough; duplicates or extra non-profile registers change nothing.
            configuration.ResetSettingsNumber();
        }
    }
}
