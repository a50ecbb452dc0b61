/*
 * Mutable settings holder with public setters and no validation; Type starts as null and the
 * numeric values start at zero until assigned.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public class DefaultSettings
    {
        public UInt32 ManufacturerNumber { get; set; }
        public decimal Weight { get; set; }
        public Byte ProductionYear { get; set; }
        public Char Manufacturer { get; set; }
        public String Type { get; set; }
        public Byte NozzleSpacing { get; set; }
        public decimal Qmax { get; set; }
    }
}
