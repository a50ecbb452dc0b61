/*
 * Turns a record into a readout request. The DIF's data-type nibble is replaced by
 * selection-for-readout while its upper four bits and the DIFEs are kept. Data is empty, so
 * ParamLength covers only the header.
 */
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Protocols.Wmbus.Parameters
{
	public class ParameterReadout : Parameter
	{
		public ParameterReadout(Dib dib, Vib vib)
		{
			DIB = CreateDibForReadout(dib);
			VIB = vib;
			Data = ArrayExtension.Empty;
			DataValue = null;
			SetLength();
		}

		private static Dib CreateDibForReadout(Dib dib)
		{
			if (dib == null)
				throw new ArgumentNullException("dib");

			return new Dib((byte)((dib.Dif & 0xF0) | (byte)DataFieldTypes.DIF_SELECTION_FOR_READOUT), dib.Dife);
		}

		public ParameterReadout(Parameter parameter)
			: this(parameter.DIB, parameter.VIB)
		{
			
		}
	}
}
