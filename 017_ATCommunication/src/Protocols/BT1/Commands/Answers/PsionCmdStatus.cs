/*
 * Decodes the device status answer: byte 0 is Hw, byte 1 is Sw, bytes 2–5 are the voltage and
 * bytes 6–9 the temperature, each a 32-bit float.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.BT1.Commands.Answers
{
    public class PsionCmdStatus : CommandDataResponse
    {
        public PsionCmdStatus(byte[] dataRecived) {
            Decode(dataRecived);
        }

        public override CommandCode Code { get { return CommandCode.PsionCmdStatus; } }

        public byte Hw { get; private set; }
        public byte Sw { get; private set; }

        public float Temp { get; private set; }
        public float Voltage { get; private set; }

        protected override void OnDecode(byte[] encodedData) {
            if(encodedData == null || encodedData.Length < 10) {
                throw new Exception("Invalid size");
            }

            Hw = encodedData[0];
            Sw = encodedData[1];

            // BitConverter reads the floats in the host's byte order. Voltage comes before
            // temperature in the payload, unlike the property order.
            Voltage = BitConverter.ToSingle(encodedData, 2);
            Temp = BitConverter.ToSingle(encodedData, 6);
        }

        /// <summary>
        /// Both floats are shown with one decimal, so 3.2799 prints as 3.3.
        /// </summary>
        public override string ToString() {
            return String.Format("{0} Hw:{1}, Sw: {2}, Temp: {3} C, Voltage: {4} V", 
                base.ToString(), Hw, Sw, Temp.ToString("F1"), Voltage.ToString("F1"));
        }
    }
}
