/*
 * Groups the outcome of a retransmitter search: the headers found, the retransmitter devices and
 * their per-retransmitter data. The constructor starts all three lists empty, so callers can add
 * to them without null checks. Dispose only drops the references.
 */
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Retransmitters.Data.Header
{
    public class RetransmitterResult : IDisposable
    {
        /// <summary>
        /// All found headers data
        /// </summary>
        public List<RetransmitterHeaderBase> RetransmitterHeadersData { get; set; }
        /// <summary>
        /// Retransmitters
        /// </summary>
        public List<RetransmitterBase> Retransmitters { get; set; }

        /// <summary>
        /// Retransmitters data
        /// </summary>
        public List<IRetransmitterData> RetransmittersData { get; set; }

        public RetransmitterResult()
        {
           RetransmitterHeadersData = new List<RetransmitterHeaderBase>();
           Retransmitters = new List<RetransmitterBase>();
           RetransmittersData = new List<IRetransmitterData>();
        }

        /// <summary>
        /// Sets the lists to null without clearing them; after disposal every property reads null,
        /// so the result must not be used again.
        /// </summary>
        public void Dispose()
        {
            RetransmitterHeadersData = null;
             Retransmitters = null;
             RetransmittersData = null;
        }
    }
}
