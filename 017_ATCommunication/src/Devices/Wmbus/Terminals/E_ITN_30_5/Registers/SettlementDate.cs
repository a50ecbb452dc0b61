/*
 * Reuses the inherited coding with a five-byte length; encoding fills only the first two bytes.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_5.Registers
{
    public class SettlementDate : E_ITN_30_51.Registers.SettlementDate
    {
        public override byte Length { get { return 5; } }
    }
}
