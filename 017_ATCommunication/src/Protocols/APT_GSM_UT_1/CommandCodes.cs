/*
 * Defines the one-byte command codes, 0x20 through 0x2F, used by the request and response classes
 * and by Frame's response switch. A request frame carries the code as it is. A response frame
 * carries it with bit 0x80 set, and Frame clears that bit before matching these values.
 */
namespace AT.Communication.Protocols.APT_GSM_UT_1
{

    public class CommandCodes
    {
        #region Constants

        // Lokalni cinnosti
        public const byte StartLocalSession = 0x20;
        public const byte WriteRegisters = 0x21;
        public const byte ReadRegisters = 0x22;
        public const byte ClearRegisters = 0x23;
        public const byte ReadSampleBuffer = 0x24;
        public const byte ConfirmSampleBufferRead = 0x25;
        public const byte ForceTransmission = 0x26;
        public const byte CloseTransmission = 0x27;
        public const byte EnterPukAndNewPin = 0x28;
        public const byte TestCommSettings = 0x29;
        public const byte SwitchToWirelessBootloader = 0x2A;
        public const byte ChangeSimPin = 0x2B;
        public const byte ClearRegisterWithMask = 0x2C;
        public const byte ResetInterfaceState = 0x2D;
        public const byte EnterStockMode = 0x2E;
        public const byte BatteryService = 0x2F;

        #endregion
    }
}
