using System;

namespace AT.Models.Parameters
{
    public static class Helper
    {
        /// <summary>
        /// The tariff reaches only Alphanumeric and Bit, and siPrefix is never used; the other
        /// kinds are built without tariff, prefix or unit.
        /// </summary>
        public static ParameterBase CreateParameter(this ValueTypes valueType, Types type, string stringValue, string devicePath, byte? tariff, SiPrefixes? siPrefix)
        {
            switch (valueType)
            {
                case ValueTypes.Alphanumeric:
                    return new Alphanumeric(type, stringValue, devicePath, tariff);

                case ValueTypes.Bit:
                    return new Bit(type, stringValue, devicePath, tariff);

                case ValueTypes.DateTime:
                    return new DateTime(type, stringValue, devicePath);

                case ValueTypes.Numeric:
                    return new Numeric(type, stringValue, devicePath);

                case ValueTypes.Period:
                    return new Period(type, stringValue, devicePath);

                // Any value type with no case here throws, so each new kind needs a case added.
                default:
                    throw new Exception("Unable to return parameter for specified value type.");

            }

        }

    }
}
