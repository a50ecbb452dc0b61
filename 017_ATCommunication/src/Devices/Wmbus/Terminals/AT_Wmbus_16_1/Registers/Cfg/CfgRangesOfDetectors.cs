/*
 * Maps the 6-byte writable register 184 to RangesOfDetectors, one byte per bound. The order is
 * Det1Max, Det1Min, Det2Max, Det2Min, Det3Max and Det3Min. Decoding and encoding copy the bytes
 * directly with no scaling or checks, so whatever is written reads back the same. MinValue and
 * MaxValue report the full byte range of 0 and 255 for every bound and build a new instance on
 * each read.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    public class CfgRangesOfDetectors : Register<RangesOfDetectors>
    {
        public RangesOfDetectors MaxValue
        {
            get
            {
                return new RangesOfDetectors()
                           {
                               Det1Max = 255,
                               Det1Min = 255,
                               Det2Max = 255,
                               Det2Min = 255,
                               Det3Max = 255,
                               Det3Min = 255
                           };
            }
        }

        public RangesOfDetectors MinValue
        {
            get
            {
                return new RangesOfDetectors()
                           {
                               Det1Max = 0,
                               Det1Min = 0,
                               Det2Max = 0,
                               Det2Min = 0,
                               Det3Max = 0,
                               Det3Min = 0,
                           };
            }
        }

        public override byte Length
        {
            get { return 6; }
            set { }
        }

        public override byte Number
        {
            get { return 184; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override RangesOfDetectors OnDecode(byte[] data)
        {
            // Byte positions must match the array order in OnEncode. Swapping one side would
            // exchange maximum and minimum values on the device.
            return new RangesOfDetectors()
                       {
                           Det1Max = data[0],
                           Det1Min = data[1],
                           Det2Max = data[2],
                           Det2Min = data[3],
                           Det3Max = data[4],
                           Det3Min = data[5]
                       };
        }

        protected override byte[] OnEncode(RangesOfDetectors value)
        {
            // There is no validation here. Every byte field is valid, and a null value fails when
            // its first field is read.
            byte[] resultData = new[]
                                    {
                                       value.Det1Max, 
                                       value.Det1Min, 
                                       value.Det2Max, 
                                       value.Det2Min, 
                                       value.Det3Max, 
                                       value.Det3Min
                                    };
            return resultData;
        }
    }
}
