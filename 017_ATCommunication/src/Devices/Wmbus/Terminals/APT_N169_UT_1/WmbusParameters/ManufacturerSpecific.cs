/*
 * Wraps a wM-Bus parameter whose data block carries the manufacturer-specific special function,
 * and decodes its payload as a run of registers.
 */
using System;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.WmbusParameters
{
    class ManufacturerSpecific : Parameter
    {
        internal ManufacturerSpecific(Parameter parameter)
            : base(parameter)
        {
            if (parameter == null || parameter.DIB == null || !parameter.DIB.SpecialFunction.HasValue || parameter.DIB.SpecialFunction.Value != DifSpecialFunctions.ManufactureSpecific)
                throw new Exception("Invalid parameter special function");
        }

        internal void Decode(IRegisterInstanceProvider registerInstanceProvider)
        {
            var buffer = Data;
            // The coder walks the whole data buffer from offset 0 and gets register instances from
            // the supplied provider.
            var coder = new RegisterCoder(false, 47, true);
            coder.Decode(registerInstanceProvider, buffer, 0, buffer.Length);
        }
    }
}
