/*
 * Lists the same seven read-only registers in the same order as the E_ITN_30_51 collection. It
 * substitutes the E_ITN_30_5 settlement date and average temperature registers.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers;
using AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_5.Registers;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_5
{
    public class RegistersCollection : E_ITN_30_51.RegistersCollection
    {
        protected override IList<IRegister> GetRegisters()
        {
            // The Registers. prefix selects the E_ITN_30_5 classes. Written unqualified, those
            // three names would be ambiguous between the two imported register namespaces.
            return new IRegister[]
            {
                    // only read registers (others are read during remote read (manufacturer spec. data));
                new Registers.SettlementDate(),
                new BearingsPrevYear(),
                new SealDamageDate(),
                new BearingsActualYear(),
                new ReadDate(),
                new Registers.AverageTempPrevYear(),
                new Registers.AverageTempActualMonth()
            };
        }
    }
}
