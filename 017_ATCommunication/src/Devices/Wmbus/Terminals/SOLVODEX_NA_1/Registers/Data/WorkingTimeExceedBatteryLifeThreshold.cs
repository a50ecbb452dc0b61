/*
 * Holds a Year and a Month byte, set once by the constructor and read-only to outside code
 * afterwards.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class WorkingTimeExceedBatteryLifeThreshold
    {
        public WorkingTimeExceedBatteryLifeThreshold(byte year, byte month)
        {
            Year = year;
            Month = month;
        }

        public byte Year { get; private set; }
        public byte Month { get; private set; }
    }
}
