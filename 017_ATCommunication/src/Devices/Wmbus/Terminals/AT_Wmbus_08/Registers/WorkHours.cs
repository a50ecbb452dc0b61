/*
 * Writable two-byte register 0x15 holding a WorkTime. Byte 0 is TurnOnHour and byte 1 is
 * TurnOffHour, in the same order in both directions.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class WorkHours : Register<WorkTime>
    {
        public WorkTime DefaultValue
        {
            // A new instance is built on each call with both hours set to 1, so callers can change
            // it without affecting later defaults.
            get { return new WorkTime { TurnOffHour = 1, TurnOnHour = 1 }; }
        }

        public override byte Length
        {
            get
            {
                return 2;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get
            {
                return 0x15;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        protected override WorkTime OnDecode(byte[] data)
        {
            return new WorkTime
            {
                TurnOnHour = data[0],
                TurnOffHour = data[1]
            };
        }

        protected override byte[] OnEncode(WorkTime value)
        {
            // No range check: any byte values are written as given.
            return new[]
            {
                value.TurnOnHour, value.TurnOffHour,
            };
        }
    }
}
