/*
 * Holds the values of one heat meter storage number together with an optional timestamp. The
 * constructor rejects a null parameter list but accepts a null date, and every property stays
 * settable afterwards.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.Wmbus;
using AT.Models.Parameters;
using AT.Models.Reads;
using DateTime = System.DateTime;

namespace AT.Communication.Devices.Wmbus.Terminals.HeatMeters
{
    public class HeatMeterRead
    {
        public ulong StorageNumber { get; set; }
        public DateTime? DateAndTime { get; set; }
        public ICollection<ParameterBase> Parameters { get; set; }
        public HeatMeterRead(ulong storageNumber, DateTime? dateTime, IList<ParameterBase> parameters)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            StorageNumber = storageNumber;
            DateAndTime = dateTime;
            Parameters = parameters;
        }
    }
}
