/*
 * Stores an adapter object and an NfcV data source. The constructor rejects a null adapter, but it
 * does not check the data source, and later Adapter assignments are not checked either.
 */
using System;
using AT.Communication.Protocols;
using AT.Communication.Protocols.AptN169Ut1NfcV;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Responses;
using AT.Prototypes;

namespace AT.Communication.Devices.NfcV
{
	public class NfcVManager
	{
		private readonly INfcVDataSource _dataSource;

		public object Adapter { get; set;}

		public NfcVManager(object adapter, INfcVDataSource dataSource)
		{
			if (adapter == null) throw new ArgumentNullException("adapter");

			Adapter = adapter;

			_dataSource = dataSource;
		}

	}
}
