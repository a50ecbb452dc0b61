/*
 * Mutable contract for one reading: its date, read type, parameter list, event list and a
 * reliability flag.
 */
using System;
using System.Collections.Generic;
using AT.Models.Events;
using AT.Models.Parameters;

namespace AT.Models.Reads
{
  public interface IRead
  {
    System.DateTime ReadDate { get; set; }
    ReadTypes Type { get; set; }

    List<ParameterBase> Parameters { get; set; }
    List<IEvent> Events { get; set; }
    Boolean SureReading { get; set; }
  }
}
