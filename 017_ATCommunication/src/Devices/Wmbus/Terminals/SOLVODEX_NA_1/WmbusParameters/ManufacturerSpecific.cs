/*
 * Wraps a data record parameter whose DIB special function is manufacturer specific, and decodes
 * its raw data as a run of registers. The constructor rejects a null parameter, a missing DIB, or
 * any other special function. Decode runs a RegisterCoder over the whole data array, and the
 * register instance provider it is given supplies the registers.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.WmbusParameters
{
    internal class ManufacturerSpecific : Parameter
    {
        internal ManufacturerSpecific(Parameter parameter) :
            base(parameter)
        {

            // A special function that is not set counts the same as a wrong one.
            if (parameter == null || (
                parameter.DIB == null || (
                (!parameter.DIB.SpecialFunction.HasValue) ||
                parameter.DIB.SpecialFunction.Value != DifSpecialFunctions.ManufactureSpecific)))
            {
                throw new Exception("Invalid parameter special function");
            }
        }

        internal void Decode(IRegisterInstanceProvider registerInstanceProvider)
        {
            byte[] data = this.Data;

            // Errors are not disabled, 0x2F is the error number, and unsupported registers throw
            // rather than being skipped.
            RegisterCoder registerCoder = new RegisterCoder(
                disableErrors: false,
                errorNumber: 0x2F,
                throwNotSupportedException: true);

            registerCoder.Decode(registerInstanceProvider, data, 0, data.Length);
        }
    }
}
