/*
 * Fixes the set of parameter types treated as additional diagnostic values and offers a membership
 * test over them.
 */
using System.Linq;
using AT.Models.Parameters;

namespace Torroza.Models.Reads
{
    public static class AdditionalDiagnosticParameters
    {
        /// <summary>
        /// The order of the entries matters only to callers enumerating Collection; Contains
        /// ignores it.
        /// </summary>
        private static readonly AT.Models.Parameters.Types[] _collection = {
                                                                             Types.AdditionalDiagnosticDeviceErrorCodes,
                                                                             Types.AdditionalDiagnosticRadioProtocolsStackErrorCodes,
                                                                             Types.AdditionalDiagnosticParameterGNumber,
                                                                             Types.AdditionalDiagnosticParameterFcNumber,
                                                                             Types.AdditionalDiagnosticResetCounter,
                                                                             Types.AdditionalDiagnosticAmountOfMeasuredResistances,
                                                                             Types.AdditionalDiagnosticRedundantHardErrors,
                                                                             Types.AdditionalDiagnosticEeromErrors
                                                                         };

        /// <summary>
        /// Returns the backing array itself, not a copy, so a value written into it also changes
        /// what Contains reports.
        /// </summary>
        public static Types[] Collection { get { return _collection; } }

        /// <summary>
        /// Does a linear LINQ scan over the eight entries; any type not listed returns false.
        /// </summary>
        public static bool Contains(Types type)
        {
            return _collection.Contains(type);
        }
    }
}
