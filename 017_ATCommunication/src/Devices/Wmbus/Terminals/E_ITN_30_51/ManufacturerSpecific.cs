/*
 * Splits a manufacturer-specific payload into seven registers laid out back to back:
 * MeterReadingDate, BearingsPreviousYear, EnergyCurrent, EnergyPrevious, TransmissionDate,
 * PreviousAverageTemperature and PowerPrevious. Each register decodes the bytes at the running
 * offset and then advances it by its own Length, so the order here must match the payload layout.
 */
using System;
using AT.Communication.Registers;
using AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51
{
    public class ManufacturerSpecific
    {
        public DateTime Clock { get; set; }

        public ManufacturerSpecific(byte[] data, IRegisterInstanceProvider regProvider)
        {
            var offset = 0;

            // Registers come from GetOrCreateRegister, so the decoded values end up in registers
            // that the provider holds.
            var reg = regProvider.GetOrCreateRegister((byte)EitnApplicationData.MeterReadingDate);
            reg.Decode(data.GetSubArray(offset, reg.Length));
            offset += reg.Length;

            reg = regProvider.GetOrCreateRegister((byte)EitnApplicationData.BearingsPreviousYear);
            reg.Decode(data.GetSubArray(offset, reg.Length));
            offset += reg.Length;

            reg = regProvider.GetOrCreateRegister((byte)EitnApplicationData.EnergyCurrent);
            reg.Decode(data.GetSubArray(offset, reg.Length));
            offset += reg.Length;

            reg = regProvider.GetOrCreateRegister((byte)EitnApplicationData.EnergyPrevious);
            reg.Decode(data.GetSubArray(offset, reg.Length));
            offset += reg.Length;

            reg = regProvider.GetOrCreateRegister((byte)EitnApplicationData.TransmissionDate);
            reg.Decode(data.GetSubArray(offset, reg.Length));
            // Clock is copied from the transmission date register right after it is decoded.
            Clock = ((ReadDate)reg).Value;
            offset += reg.Length;

            reg = regProvider.GetOrCreateRegister((byte)EitnApplicationData.PreviousAverageTemperature);
            reg.Decode(data.GetSubArray(offset, reg.Length));
            offset += reg.Length;

            reg = regProvider.GetOrCreateRegister((byte)EitnApplicationData.PowerPrevious);
            reg.Decode(data.GetSubArray(offset, reg.Length));
        }
    }
}
