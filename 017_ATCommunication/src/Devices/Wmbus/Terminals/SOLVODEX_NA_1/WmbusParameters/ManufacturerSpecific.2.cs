/*
 * Wraps a wM-Bus parameter whose DIB marks a manufacturer-specific special function and decodes
 * its raw data into registers. The constructor rejects any other parameter; Decode hands the whole
 * data block to a RegisterCoder.
 */
using System;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.WmbusParameters
{
    internal class ManufacturerSpecific : Parameter
    {
        internal ManufacturerSpecific(Parameter parameter) : base(parameter)
        {
            // The base constructor runs before this check, so the check only decides whether the
            // object is kept.
            if (parameter == null ||
                parameter.DIB == null ||
                parameter.DIB.SpecialFunction == null ||
                parameter.DIB.SpecialFunction != DifSpecialFunctions.ManufactureSpecific)
            {
                throw new Exception("Invalid parameter special function");
            }
        }

        internal void Decode(IRegisterInstanceProvider registerInstanceProvider)
        {
            var data = Data;
            // The whole Data block, from offset 0 to its end, is decoded into registers supplied
            // by the provider.
            var coder = new RegisterCoder(false, 47, true);
            coder.Decode(registerInstanceProvider, data, 0, data.Length);
        }
    }
}
