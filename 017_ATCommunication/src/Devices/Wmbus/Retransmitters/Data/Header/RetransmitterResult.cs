/*
 * Collects the output of RetransmitterManager in three lists: the parsed headers, retransmitter
 * devices and their per-entry data.
 */
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Retransmitters.Data.Header
{
	public class RetransmitterResult : IDisposable
	{
		#region Properties

		public List<RetransmitterHeaderBase> RetransmitterHeadersData { get; set; }

		public List<RetransmitterBase> Retransmitters { get; set; }

		public List<IRetransmitterData> RetransmittersData { get; set; }

		#endregion

		#region Contructors

		public RetransmitterResult()
		{
			RetransmitterHeadersData = new List<RetransmitterHeaderBase>();
			Retransmitters = new List<RetransmitterBase>();
			RetransmittersData = new List<IRetransmitterData>();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Only nulls the lists, so any use after Dispose fails with NullReferenceException.
		/// </summary>
		public void Dispose()
		{
			this.RetransmitterHeadersData = null;
			this.Retransmitters = null;
			this.RetransmittersData = null;
		}

		#endregion
	}
}
