/*
 * Gives each register of the APT_GSM_UT_1 device a one-byte code and lists one instance of every
 * register class for the shared base collection. RegisterCodes holds the codes as byte constants,
 * and register classes such as BatteryLowAlarmTresh return them from their Number property.
 * RegistersCollection overrides GetRegisters to build the register list and reports no
 * UnsupportedRegisters object. Adding a register takes three matching edits: a constant here, a
 * class whose Number returns it, and an entry in the GetRegisters array.
 */
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using System.Collections.Generic;

using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers;


namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1
{
    /// <summary>
    /// Codes are bytes, so each must lie between 0 and 255, and no two constants share a value.
    /// They ascend but are not contiguous, so a code is not an index into the GetRegisters array.
    /// For example, BatteryLowAlarmTresh has code 64 but sits at index 53, after the 32 entries for
    /// codes 1 to 32 and the 21 entries for codes 34 to 54.
    /// </summary>
    public class RegisterCodes
    {
        /// <summary>
        /// Codes 1 to 32 run without a gap.
        /// </summary>
        public const byte DeviceSoftwareVersion                     = 1;
        public const byte DeviceHardwareVersion                     = 2;
        public const byte DeviceSerialNumber                        = 3;
        public const byte DeviceCode                                = 4;
        public const byte InterfacesOngoingEvents                   = 5;
        public const byte InterfacesStoredEvents                    = 6;
        public const byte DeviceOngoingEvents                       = 7;
        public const byte DeviceStoredEvents                        = 8;
        public const byte InterfacesEventTransmissionEnable         = 9;
        public const byte InterfacesEventRegistryEnable             = 10;
        public const byte DeviceEventTransmissionEnable             = 11;
        public const byte DeviceEventRegistryEnable                 = 12;
        public const byte EventRegistry                             = 13;
        public const byte SampleBufferConfig                        = 14;
        public const byte PinConfig                                 = 15;
        public const byte CounterInterface0                         = 16;
        public const byte CounterInterface1                         = 17;
        public const byte CounterInterface2                         = 18;
        public const byte CounterInterface3                         = 19;
        public const byte PinStates                                 = 20;
        public const byte CounterInterface0Config                   = 21;
        public const byte CounterInterface1Config                   = 22;
        public const byte CounterInterface2Config                   = 23;
        public const byte CounterInterface3Config                   = 24;
        public const byte SamplesCount                              = 25;
        public const byte SamplesBuffer                             = 26;
        public const byte Rtc                                       = 27;
        public const byte TransmissionClockOffset                   = 28;
        public const byte TransmissionClock                         = 29;
        public const byte MeasuringClock                            = 30;
        public const byte DeviceOperationTime                       = 31;
        public const byte GsmPinCode                                = 32;
        /// <summary>
        /// Code 33 is skipped, so GprsProgServer follows GsmPinCode with 34, and the server and
        /// port codes then alternate up to 41.
        /// </summary>
        public const byte GprsProgServer                            = 34;
        public const byte GprsProgServerPort                        = 35;
        public const byte GprsServer1                               = 36;
        public const byte GprsServer1Port                           = 37;
        public const byte GprsServer2                               = 38;
        public const byte GprsServer2Port                           = 39;
        public const byte GprsServer3                               = 40;
        public const byte GprsServer3Port                           = 41;
        public const byte GprsApnName                               = 42;
        public const byte GprsApnUsername                           = 43;
        public const byte GprsApnPassword                           = 44;
        public const byte GprsTransmissionTimeout                   = 45;
        public const byte ModemStatusStruct                         = 46;
        public const byte TransmissionCountersStruct                = 47;
        public const byte GsmMonthlySmsLimit                        = 48;
        public const byte GsmPhoneNumber1                           = 49;
        public const byte GsmPhoneNumber2                           = 50;
        public const byte GsmPhoneNumber3                           = 51;
        public const byte GprsTransmissionRetriesLimit              = 52;
        public const byte InterfacesEventSmsEnable                  = 53;
        public const byte DeviceEventSmsEnable                      = 54;
        /// <summary>
        /// After 54 the battery codes start a new block at 64. BatteryLowAlarmTresh and
        /// BatteryLifeDaysTresh are read by the two register classes declared as writable 16-bit
        /// registers.
        /// </summary>
        public const byte BatteryLowAlarmTresh                      = 64;
        public const byte BatteryVoltage                            = 65;
        public const byte BatteryLifeDaysTresh                      = 66;
        /// <summary>
        /// CpuDiagnostic at 80 stands alone between the battery block and the block that starts at
        /// 96.
        /// </summary>
        public const byte CpuDiagnostic                             = 80;
        public const byte DeviceBootloaderVersion                   = 96;
        public const byte RegisterWriteCount                        = 97;
        public const byte DeviceLocation                            = 98;
        /// <summary>
        /// The suffixes 0 to 3 here match those of CounterInterface0 to CounterInterface3 and
        /// InterfaceReadouts0 to InterfaceReadouts3.
        /// </summary>
        public const byte PinEventProperties0                       = 99;
        public const byte PinEventProperties1                       = 100;
        public const byte PinEventProperties2                       = 101;
        public const byte PinEventProperties3                       = 102;
        public const byte NfcKeys                                   = 112;
        /// <summary>
        /// Codes 113 to 127 are skipped, and the four readout registers take 128 to 131 in suffix
        /// order.
        /// </summary>
        public const byte InterfaceReadouts0                        = 128;
        public const byte InterfaceReadouts1                        = 129;
        public const byte InterfaceReadouts2                        = 130;
        public const byte InterfaceReadouts3                        = 131;
        /// <summary>
        /// Codes 132 and 133 are skipped, so ReadoutClock is 134 and ReadoutClockOffset is 135, the
        /// highest code in this class.
        /// </summary>
        public const byte ReadoutClock                              = 134;
        public const byte ReadoutClockOffset                        = 135;
    }


    /// <summary>
    /// The base class must be fully qualified because this class has the same name. An unqualified
    /// RegistersCollection in the base list would name this class itself, and the compiler rejects
    /// that as a circular base dependency.
    /// </summary>
    public class RegistersCollection : AT.Communication.Registers.RegistersCollection
    {
        /// <summary>
        /// Returns null, so this device supplies no UnsupportedRegisters object to the base
        /// collection.
        /// </summary>
        public override UnsupportedRegisters UnsupportedRegisters => null;


        /// <summary>
        /// Builds a new instance of every register class each time it is called. The order of the
        /// list comes only from the array below, not from the Number values of the registers.
        /// </summary>
        protected override IList<IRegister> GetRegisters()
        {
            // Holds 71 entries, one for each RegisterCodes constant, in the same ascending code
            // order. When a code is added or removed, update this array and the constants together
            // so that the two lists stay matched.
            IRegister[] registers =
            {
                new DeviceSoftwareVersion(),
                new DeviceHardwareVersion(),
                new DeviceSerialNumber(),
                new DeviceCode(),
                new InterfacesOngoingEvents(),
                new InterfacesStoredEvents(),
                new DeviceOngoingEvents(),
                new DeviceStoredEvents(),
                new InterfacesEventTransmissionEnable(),
                new InterfacesEventRegistryEnable(),
                new DeviceEventTransmissionEnable(),
                new DeviceEventRegistryEnable(),
                new EventRegistry(),
                new SampleBufferConfig(),
                new PinConfig(),
                new CounterInterface0(),
                new CounterInterface1(),
                new CounterInterface2(),
                new CounterInterface3(),
                new PinStates(),
                new CounterInterface0Config(),
                new CounterInterface1Config(),
                new CounterInterface2Config(),
                new CounterInterface3Config(),
                new SamplesCount(),
                new SamplesBuffer(),
                new Rtc(),
                new TransmissionClockOffset(),
                new TransmissionClock(),
                new MeasuringClock(),
                new DeviceOperationTime(),
                new GsmPinCode(),
                new GprsProgServer(),
                new GprsProgServerPort(),
                new GprsServer1(),
                new GprsServer1Port(),
                new GprsServer2(),
                new GprsServer2Port(),
                new GprsServer3(),
                new GprsServer3Port(),
                new GprsApnName(),
                new GprsApnUsername(),
                new GprsApnPassword(),
                new GprsTransmissionTimeout(),
                new ModemStatusStruct(),
                new TransmissionCountersStruct(),
                new GsmMonthlySmsLimit(),
                new GsmPhoneNumber1(),
                new GsmPhoneNumber2(),
                new GsmPhoneNumber3(),
                new GprsTransmissionRetriesLimit(),
                new InterfacesEventSmsEnable(),
                new DeviceEventSmsEnable(),
                new BatteryLowAlarmTresh(),
                new BatteryVoltage(),
                new BatteryLifeDaysTresh(),
                new CpuDiagnostic(),
                new DeviceBootloaderVersion(),
                new RegisterWriteCount(),
                new DeviceLocation(),
                new PinEventProperties0(),
                new PinEventProperties1(),
                new PinEventProperties2(),
                new PinEventProperties3(),
                new NfcKeys(),
                new InterfaceReadouts0(),
                new InterfaceReadouts1(),
                new InterfaceReadouts2(),
                new InterfaceReadouts3(),
                new ReadoutClock(),
                new ReadoutClockOffset(),
            };

            // The array is returned as IList, so the list has a fixed size. Add, Insert or Remove
            // on it throws NotSupportedException, while replacing an element by index still works.
            return registers;
        }
    }
}
