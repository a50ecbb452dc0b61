using AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6.Registers
{
    /// <summary>
    /// День расчёта учетного периода ОЦК.
    /// </summary>
    public class SettlementDate : Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers.SettlementDate
    {
        /// <summary>
        /// Получает число значащих байтов в числе.
        /// </summary>
        public override byte Length => 2;
        
    }
}
