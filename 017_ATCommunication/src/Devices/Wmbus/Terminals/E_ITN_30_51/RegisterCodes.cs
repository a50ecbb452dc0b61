/*
 * Register numbers for this meter family, as hex bytes. The values 0x00 to 0x06 equal the Number
 * of the shown register classes. Those classes hard-code the same values instead of reading these
 * constants, so editing a constant here does not change them.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51
{
    public class RegisterCodes
    {
        public const byte SettlementDate = 0x00;
        public const byte BearingsPrevYear = 0x01;
        public const byte SealDamageDate = 0x02;
        public const byte BearingsActualYear = 0x03;
        public const byte ReadDate = 0x04;
        public const byte AverageTempPrevYear = 0x05;
        public const byte AverageTempActualMonth = 0x06;
        public const byte BearingsActualMonth = 0x07;
        public const byte BearingsPrevMonth = 0x08;
        public const byte AverageTempPrevMonth = 0x09;
        public const byte BearingsHistory = 0x10;
        public const byte EvaluationFactor = 0x11;
        public const byte ManufacturerCode = 0x12;
    }
}
