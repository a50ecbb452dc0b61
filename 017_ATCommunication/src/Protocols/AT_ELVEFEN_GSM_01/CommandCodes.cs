/*
 * Command byte values shared by the request and answer classes and by Frame, grouped into device
 * operations, bootloader commands and test commands. Every value must stay below 0x80, because
 * Frame marks a response by setting bit 0x80 on the code. Frame's decode switches cover every code
 * here except Clock and the four test codes, which throw when decoded.
 */
namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01
{
    public class CommandCodes
    {
        public const byte Clock = 0x00;
        public const byte WriteRegisters = 0x01;
        public const byte ReadRegisters = 0x02;
        public const byte ReadSampleBuffer = 0x03;
        public const byte ReadNextSampleBuffer = 0x04;
        public const byte ClearAndReadNextSampleBuffer = 0x05;
        public const byte ForceTransmission = 0x06;
        public const byte CloseTransmission = 0x07;
        public const byte ReadEventsDetails = 0x08;
        public const byte ClearEventsDetails = 0x09;
        public const byte TestGsmRanges = 0x0F;

        //boot
        public const byte SwitchToSerialBootloader = 0x40;
        public const byte SwitchToWirelessBootloader = 0x41;
        public const byte BootMassErase = 0x42;
        public const byte BootProgramMemoryAndVerify = 0x43;
        public const byte BootVersion = 0x44;
        public const byte ExitSerialBootloader = 0x45;
        public const byte CalculateFlashCrc = 0x46;

        //test
        public const byte SetupDev1 = 0x10;
        public const byte SetupDev2 = 0x11;
        public const byte ReadDev1 = 0x18;
        public const byte ReadDev2 = 0x19;
    }
}
