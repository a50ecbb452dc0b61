/*
 * Byte values naming Ceris frame operations; the first data byte of a manufacturer-specific
 * parameter is read as one of them.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Ceris
{
    internal enum OperationCodes : byte
    {
         Basic = 0xA0,
         Statistical = 0xA4,
         History = 0xA1,
         ConfigRead = 0xA3,
         ConfigWrite = 0xB3,
         HistoryMax = 0xA2,
         Bootloader = 0xB7,
         ClearAlarms = 0xB2,
         Sleep = 0xB8,
    }
}
