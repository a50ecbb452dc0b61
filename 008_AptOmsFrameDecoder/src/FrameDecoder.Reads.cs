using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.APT_WMBUS_NA_1;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields;
using AT.Communication.Reads;
using AT.Models.Parameters;
using AT.Models.Reads;
using DateTime = System.DateTime;

namespace Apt.OmsFrame.Decoder
{
    public partial class FrameDecoder
    {
        /// <summary>
        /// The APT_WMBUS_NA_1 terminal keeps its volumes in registers and reads none itself: the
        /// instant read gets the current volume (pulses times the pulse weight, in m3) and each
        /// stored reading becomes a logged read.
        /// </summary>
        private static ReadData[] GetReads(AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Device device, DateTime readDate)
        {
            var reads = device.GetReads(readDate).ToList();
            var pulses = device.Registers.GetReadRegister((byte)FieldsNumbers.NumberOfPulses) as NumberOfPulses;
            var vPerRev = device.Registers.GetReadRegister((byte)FieldsNumbers.VPerRev) as VPerRev;
            if (pulses != null && vPerRev != null)
                reads[0].Parameters.Insert(0, new Numeric(Types.Volume, pulses.Value * vPerRev.Multiplier / 1000, null, Units.M3, "1"));

            foreach (var entry in device.Registers.StoredReadNumbersOfPulses.Where(e => e != null))
                reads.Add(new ReadData(entry.DateTime, ReadTypes.Logged, new List<ParameterBase> { new Numeric(Types.Volume, entry.Volume, null, Units.M3, "1") }, reads[0].SureReading));

            return reads.ToArray();
        }
    }
}
