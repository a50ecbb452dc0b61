/*
 * Holds one reading: a date, a reading type, a parameter list, an event list and a SureReading
 * flag. The value constructors cut the date to whole seconds and turn a null parameter list into
 * an empty one, so Equals can rely on both. Equals compares the date and then the parameters
 * position by position, and it ignores Type, SureReading and Events. After Dispose, Parameters is
 * null, so ToString throws NullReferenceException and Equals can throw it too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Apt.Utils.Conversion;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using Apt.Utils;
using DateTime = System.DateTime;

namespace AT.Communication.Reads
{
    public class ReadData : DisposableBase, IRead
    {
        public DateTime ReadDate { get; set; }
        public ReadTypes Type { get; set; }
        public List<ParameterBase> Parameters { get; set; }
        public List<IEvent> Events { get; set; }
        public bool SureReading { get; set; }

     
        /// <summary>
        /// Copies the parameter list into a new List, so adding to or removing from the copy leaves
        /// the source list alone, though both lists share the parameter objects. Events is not
        /// copied and stays null. ReadDate is taken as is, without truncation.
        /// </summary>
        public ReadData(ReadData readData)
        {
            if (readData == null)
                throw new ArgumentNullException("readData");

            Type = readData.Type;
            SureReading = readData.SureReading;
            Parameters = readData.Parameters.ToList();
            ReadDate = readData.ReadDate;
        }
        public ReadData(DateTime date, ReadTypes type, List<ParameterBase> parameters)
        {
            Type = type;
            // This overload always marks the reading as sure; use the four-argument overload to
            // pass false.
            SureReading = true;
            Parameters = parameters;
            ReadDate = date;

            // Drops the fraction of a second so that Equals, which compares dates exactly, matches
            // readings taken within the same second, e.g. 12:00:05.730 becomes 12:00:05.000.
            if (ReadDate.Ticks % TimeSpan.TicksPerSecond > 0)
                ReadDate = ReadDate.AddTicks(-(ReadDate.Ticks % TimeSpan.TicksPerSecond));

            if (Parameters == null)
                Parameters = new List<ParameterBase>();
        }

        public ReadData(DateTime date, ReadTypes type, List<ParameterBase> parameters, bool sureReading)
        {
            Type = type;
            SureReading = sureReading;
            Parameters = parameters;
            ReadDate = date;

            // Uses the same whole-second truncation as the three-argument constructor. Both must
            // agree, or readings built by the two overloads stop comparing equal.
            if (ReadDate.Ticks % TimeSpan.TicksPerSecond > 0)
                ReadDate = ReadDate.AddTicks(-(ReadDate.Ticks % TimeSpan.TicksPerSecond));

            if (Parameters == null)
                Parameters = new List<ParameterBase>();
        }

        protected override void OnDisposing()
        {
            Parameters = null;
        }

        public override string ToString()
        {
            // Capacity estimate of 60 characters per parameter plus 50, e.g. 230 for three
            // parameters.
            var result = new StringBuilder(60 * Parameters.Count + 50);
            result.Append(string.Format("date: {0} type: {1} \r\n", ReadDate, Type));
            result.Append("parameters: [ ");
            result.Append(Parameters.ToString(ParameterToString, ",\r\n"));
            result.Append(" ]");

            return result.ToString();
        }

        private string ParameterToString(ParameterBase parameter)
        {
            return string.Format("{0}: {1} {2}", parameter.Type, parameter.Value != null ? parameter.Value.ToString() : string.Empty, parameter.Unit);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is ReadData))
                return false;

            var r = (ReadData)obj;

            if (!DateTime.Equals(ReadDate, r.ReadDate))
                return false;

            // Order matters: the same parameters in a different order compare unequal.
            if (Parameters.Count != r.Parameters.Count)
                return false;

            for (int i = 0; i < Parameters.Count; i++)
            {
                var paramL = Parameters[i];
                var paramR = r.Parameters[i];

                // object.Equals compares boxed values by value and treats two null values as
                // equal.
                if (paramL.Type == paramR.Type && paramL.Unit == paramR.Unit && object.Equals(paramL.Value, paramR.Value))
                    continue;

                return false;
            }

            return true;
        }
    }
}
