/*
 * Defines register classes for four counter interfaces, numbered 0 to 3. Each interface has a data
 * register at 0x10 plus its number and a config register at 0x15 plus its number. For example,
 * interface 2 uses 0x12 and 0x17. The shared base classes do the work, and InterfaceNumber tells
 * them which interface a register belongs to. Adding an interface means keeping both number
 * sequences free of clashes.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class CounterInterface0 : RegisterCounterInterface
    {
        protected override byte InterfaceNumber => 0;

        public override byte Number => 0x10;
    }

    public class CounterInterface0Config : RegisterCounterInterfaceConfig
    {
        protected override byte InterfaceNumber => 0;

        public override byte Number => 0x15;
    }

    public class CounterInterface1 : RegisterCounterInterface
    {
        protected override byte InterfaceNumber => 1;

        public override byte Number => 0x11;
    }

    public class CounterInterface1Config : RegisterCounterInterfaceConfig
    {
        protected override byte InterfaceNumber => 1;

        public override byte Number => 0x16;
    }

    public class CounterInterface2 : RegisterCounterInterface
    {
        protected override byte InterfaceNumber => 2;

        public override byte Number => 0x12;
    }

    public class CounterInterface2Config : RegisterCounterInterfaceConfig
    {
        protected override byte InterfaceNumber => 2;

        public override byte Number => 0x17;
    }

    public class CounterInterface3 : RegisterCounterInterface
    {
        protected override byte InterfaceNumber => 3;

        public override byte Number => 0x13;
    }

    public class CounterInterface3Config : RegisterCounterInterfaceConfig
    {
        protected override byte InterfaceNumber => 3;

        public override byte Number => 0x18;
    }
}
