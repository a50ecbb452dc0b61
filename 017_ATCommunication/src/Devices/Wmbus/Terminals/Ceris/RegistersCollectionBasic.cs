/*
 * Register collection for Ceris terminals that extends the E_ITN_30_6 collection with four
 * manufacturer-specific registers keyed by operation code. Lookups and the read list use these
 * registers first and fall back to the base collection, and Decode sends manufacturer-specific
 * wM-Bus parameters to them by their first data byte.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris
{
	class RegistersCollectionBasic : E_ITN_30_6.RegistersCollectionBasic
	{
		private readonly Dictionary<OperationCodes, IRegister> _cerisFrames;
		public RegistersCollectionBasic()
		{
			// ConfigurationImpuls is added below as a second key for the same Configuration
			// instance, so both codes read and decode one object.
			_cerisFrames = new Dictionary<OperationCodes, IRegister>
			{
				{ OperationCodes.Basic, new Basic() },
				{ OperationCodes.Configuration, new Configuration() },
				{ OperationCodes.HistoryValues, new History() },
                { OperationCodes.StatisticalValues, new Statistical() }
			};

			// Alias for E_ITN
			_cerisFrames.Add(OperationCodes.ConfigurationImpuls, _cerisFrames[OperationCodes.Configuration]);
		}

		public override IRegister GetOrCreateRegister(byte number)
		{
			if (_cerisFrames.ContainsKey((OperationCodes)number))
				return _cerisFrames[(OperationCodes)number];
			
			// Numbers outside these codes are found or created by the base collection.
			return base.GetOrCreateRegister(number);
		}

		public override IRegister GetReadRegister(byte number, bool withErrors)
		{
			if (!_cerisFrames.ContainsKey((OperationCodes) number)) return base.GetReadRegister(number, withErrors);

			var register = _cerisFrames[(OperationCodes) number];
			// withErrors is not used for these registers; one with an error gives null.
			return !register.HasError ? register : null;
		}

	    public override List<IRegister> GetReadRegisters(bool withErrors)
	    {
	        var readList = base.GetReadRegisters(withErrors);
	        // All Ceris registers are appended whatever their error state and withErrors.
	        readList.AddRange(_cerisFrames.Values);
	        return readList;
	    }

	    internal void Decode(Parameter parameter)
		{
			// Only parameters whose DIB marks a manufacturer-specific function and whose data is
			// non-empty are handled; others return silently.
			if (parameter.DIB == null ||
			    !(parameter.DIB.SpecialFunction != null && 
                      parameter.DIB.SpecialFunction == DifSpecialFunctions.ManufactureSpecific) ||
			    parameter.Data == null ||
			    parameter.Data.Length == 0)
				return;

			var code = (OperationCodes) parameter.Data[0];
			// Data[0] selects the register, which decodes from offset 1; unknown codes are
			// ignored.
			if (_cerisFrames.ContainsKey(code))
				_cerisFrames[code].Decode(parameter.Data, 1);
		}
	}
}
