/*
 * Read-only register 0x40 that splits a six-byte payload into six detector signal bytes; writing
 * it is not supported.
 */
using CALRIVAN.Communication.Registers;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers
{
    public class DetectorsIntantageousValues: Register<DetectorsIntantageousValuesData>
    {
        /// <summary>
        /// Fixed at six bytes, one per detector signal; the setter discards assigned values.
        /// </summary>
        public override byte Length { get { return 6; } set { } }
        public override byte Number { get { return 0x40; } }

        public override bool IsReadOnly { get { return true; } }


        /// <summary>
        /// Decode
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected override DetectorsIntantageousValuesData OnDecode(byte[] data)
        {
            // Byte positions map in order, from data[0] to Det10Signal through data[5] to
            // Det35Signal, so the data array must hold at least six bytes.
            return new DetectorsIntantageousValuesData
                {
                    Det10Signal = data[0],
                    Det21Signal = data[1],
                    Det32Signal = data[2],
                    Det13Signal = data[3],
                    Det24Signal = data[4],
                    Det35Signal = data[5]
                };
        }


        /// <summary>
        /// Encode
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override byte[] OnEncode(DetectorsIntantageousValuesData value)
        {
            // Rejected because IsReadOnly is true for this register.
            throw new System.NotSupportedException();
        }
    }
}
