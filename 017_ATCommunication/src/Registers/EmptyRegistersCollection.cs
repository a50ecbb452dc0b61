/*
 * RegistersCollection that holds no registers and whose UnsupportedRegisters is null, so callers
 * reading that property must handle null.
 */
using System.Collections.Generic;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Registers
{
    public class EmptyRegistersCollection : RegistersCollection
    {
        protected override IList<IRegister> GetRegisters()
        {
            return new IRegister[0];
        }

        public override UnsupportedRegisters UnsupportedRegisters
        {
            get { return null; }
        }
    }
}
