/*
 * Indexes the parameters by Type once at construction, keeping each group in input order. Each
 * Find looks up the group, then returns its first item that matches the extra criteria, or null if
 * the type is absent or nothing matches. Dispose drops the index, after which every Find throws
 * ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AT.Models.Parameters
{
    public class Finder : IDisposable
    {
        private Dictionary<Types, List<IParameter>> _dictionary;

        public Finder(IEnumerable<IParameter> parameters)
        {
            _dictionary = parameters.GroupBy(e => e.Type).ToDictionary(e => e.Key, v2 => v2.ToList());
        }

        public IParameter Find(Types type, string devicePath, byte? tariff = null)
        {
            if (_dictionary == null)
                throw new ObjectDisposedException("_dictionary");

            List<IParameter> parameters;
            if (!_dictionary.TryGetValue(type, out parameters))
                return null;

            // Tariff is compared as byte?, so a null tariff matches only parameters whose tariff
            // is also null. DevicePath uses ordinal string equality.
            return parameters.FirstOrDefault(e => e.Tariff == tariff && e.DevicePath == devicePath);
        }


        public IParameter Find(Types type, byte? tariff = null)
        {
            if (_dictionary == null)
                throw new ObjectDisposedException("_dictionary");

            List<IParameter> parameters;
            if (!_dictionary.TryGetValue(type, out parameters))
                return null;

            // Ignores DevicePath, so when several devices match, the first in input order wins.
            return parameters.FirstOrDefault(e => e.Tariff == tariff);
        }

        public IParameter Find(Types type, Reads.BillingPeriodType? billingPeriodType)
        {
            if (_dictionary == null)
                throw new ObjectDisposedException("_dictionary");

            List<IParameter> parameters;
            if (!_dictionary.TryGetValue(type, out parameters))
                return null;

            return parameters.FirstOrDefault(e => e.BillingPeriodType == billingPeriodType);
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            _dictionary = null;
        }

        #endregion
    }
}
