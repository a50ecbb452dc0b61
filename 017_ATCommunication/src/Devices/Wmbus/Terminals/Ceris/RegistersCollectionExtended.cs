/*
 * Extends the E_ITN_30_6 register collection with four Ceris registers keyed by operation code.
 * Decode routes a manufacturer-specific parameter to the register matching its first data byte.
 * Lookups by number check these registers first and otherwise fall back to the base collection.
 */
using System.Collections.Generic;
using AT.Communication.Registers;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers;
using AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris
{
    internal class RegistersCollectionExtended : E_ITN_30_6.RegistersCollectionExtended
    {
        /// <summary>
        /// Filled once in the constructor; lookups return these same instances that Decode fills.
        /// </summary>
        readonly Dictionary<OperationCodes, IRegister> _cerisFrames;

        public RegistersCollectionExtended() : base()
        {
            _cerisFrames = new Dictionary<OperationCodes, IRegister>();
            _cerisFrames.Add(OperationCodes.Basic, new Basic());
            _cerisFrames.Add(OperationCodes.ConfigRead, new Configuration());
            _cerisFrames.Add(OperationCodes.History, new History());
            _cerisFrames.Add(OperationCodes.Statistical, new Statistical());
        }

        public override IRegister GetOrCreateRegister(byte number)
        {
            // The byte is cast to OperationCodes: 0xA0 returns Basic, while 0xB3 (ConfigWrite) has
            // no entry and goes to base.
            if(_cerisFrames.ContainsKey((OperationCodes)number))
                return _cerisFrames[(OperationCodes)number];

            return base.GetOrCreateRegister(number);
        }

        public override IRegister GetReadRegister(byte number, bool withErrors)
        {
            if (!_cerisFrames.ContainsKey((OperationCodes)number))
                return base.GetReadRegister(number, withErrors);

            IRegister register = _cerisFrames[(OperationCodes)number];

            // withErrors is not consulted for Ceris registers; one flagged with an error yields
            // null.
            return register.HasError ? null : register;
        }

        public override List<IRegister> GetReadRegisters(bool withErrors)
        {
            List<IRegister> list = base.GetReadRegisters(withErrors);

            // All four Ceris registers are appended, decoded or not.
            list.AddRange(_cerisFrames.Values);

            return list;
        }

        internal void Decode(Parameter parameter)
        {
            if (parameter.DIB == null || parameter.DIB.SpecialFunction != DifSpecialFunctions.ManufactureSpecific || parameter.Data == null || parameter.Data.Length == 0)
                return;

            OperationCodes operation = (OperationCodes)parameter.Data[0];

            if (_cerisFrames.ContainsKey(operation))
                _cerisFrames[operation].Decode(parameter.Data, 1);
        }
    }
}
