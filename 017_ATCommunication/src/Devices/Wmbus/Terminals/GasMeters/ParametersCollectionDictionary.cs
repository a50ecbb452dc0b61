/*
 * Groups wireless M-Bus data records by storage number and keeps one record per header within each
 * group. ParameterByDrhEqualityComparer treats two records as the same when their DIF, DIFE bytes
 * and NoVib flag match. When a VIB is present, their VIF and VIFE bytes must match too; the
 * storage number is handled by the dictionary key. Add relies on this comparer so that a newer
 * record replaces an older one with the same header.
 */
using System;
using System.Collections.Generic;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.GasMeters
{
    internal class ParameterByDrhEqualityComparer : IEqualityComparer<Parameter>
    {
        public bool Equals(Parameter x, Parameter y)
        {
            // Reference equality shortcut, which also covers the same instance passed twice.
            if (x == y)
                return true;

            // Without a VIB the VIB fields are ignored, so two such records match on the DIB
            // alone.
            return (x.DIB.Dif == y.DIB.Dif &&
                    x.DIB.Dife.AreEqual(y.DIB.Dife) &&
                    x.DIB.NoVib == y.DIB.NoVib &&
                    (x.DIB.NoVib || //And VIB is equals
                     (x.VIB.Vif == y.VIB.Vif &&
                      x.VIB.Vife.AreEqual(y.VIB.Vife))));
        }

        public int GetHashCode(Parameter obj)
        {
            var difHash = obj.DIB.Dif.GetHashCode();
            var dife = obj.DIB.Dife.GetArrayHashCode();
            var noVib = obj.DIB.NoVib ? 0 : 1; //We cannot calculate get hashcode from noVib
            // Using -1 when there is no VIB keeps the hash consistent with Equals, which ignores
            // the VIB in that case.
            var vif = (!obj.DIB.NoVib) ? obj.VIB.Vif.GetHashCode() : -1;
            var vife = (!obj.DIB.NoVib) ? obj.VIB.Vife.GetArrayHashCode() : -1;

            // Each step multiplies the hash by 33 through (h << 5) + h and XORs in the next part;
            // starting from 0, the first step leaves just difHash.
            int hash = 0;
            hash = ((hash << 5) + hash) ^ difHash;
            hash = ((hash << 5) + hash) ^ dife;
            hash = ((hash << 5) + hash) ^ noVib;
            hash = ((hash << 5) + hash) ^ vif;
            hash = ((hash << 5) + hash) ^ vife;

            return hash;
        }
    }

    /// <summary>
    /// Represents collection of headers.
    /// Storage number is a key.
    /// </summary>
    public class ParametersCollectionDictionary : Dictionary<ulong, HashSet<Parameter>>
    {
        internal ParametersCollectionDictionary()
        { }

        internal void Add(Parameter parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter");

            HashSet<Parameter> parameters;
            // The storage number from the DIB selects the set; one is created with the header
            // comparer on first use.
            if (!TryGetValue(parameter.DIB.Storage, out parameters))
            {
                parameters = new HashSet<Parameter>(new ParameterByDrhEqualityComparer());
                base.Add(parameter.DIB.Storage, parameters);
            }
            // HashSet.Add keeps an existing equal element, so removing first makes the new record
            // replace the old one.
            parameters.Remove(parameter);
            parameters.Add(parameter);
        }

        internal void AddRange(IEnumerable<Parameter> parameters, Func<Parameter, bool> canBeAdded)
        {
            foreach (var parameter in parameters)
                if (canBeAdded(parameter))
                    Add(parameter);
        }

        public ICollection<ulong> GetAllStorageNumbers()
        {
            // Returns the dictionary's live key collection, not a copy.
            return Keys;
        }

        public ICollection<Parameter> GetParameters(ulong storageNumber)
        {
            HashSet<Parameter> parameters;
            // Returns the stored set itself, so changes made through it affect this dictionary; an
            // unknown storage number gives null.
            if (TryGetValue(storageNumber, out parameters))
                return parameters;
            return null;
        }
    }
}
