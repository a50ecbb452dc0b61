using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6.Registers
{
    /// <summary>
    /// Bearings history, kept as the raw bytes the allocator sends; the length is that of the
    /// data last given.
    /// </summary>
    public class BearingsHistory : RegisterBytes
    {
        public override byte Length { get; set; }

        public override byte InitializeValue => 0;

        public override byte Number => (byte)MelmerelCommand.BearingsHistory;

        public override bool IsReadOnly => true;
    }
}
