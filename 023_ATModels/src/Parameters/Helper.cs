/*
 * Turns a value kind plus its text form into the matching parameter subclass, so callers reading
 * raw values need not switch on the kind themselves. Parse failures from the chosen constructor
 * surface as ArgumentException. A kind outside the five handled cases throws a plain Exception.
 */
using System;

namespace AT.Models.Parameters
{
    public static class Helper
    {
        /// <summary>
        /// Every kind gets the tariff, only Numeric gets siPrefix, and none gets a unit.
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
                    return new DateTime(type, stringValue, devicePath, tariff);

                case ValueTypes.Numeric:
                    // The initializer runs after construction and overwrites the null prefix the
                    // constructor stored.
                    return new Numeric(type, stringValue, devicePath, tariff) { Prefix = siPrefix };

                case ValueTypes.Period:
                    return new Period(type, stringValue, devicePath, tariff);

                default:
                    throw new Exception("Unable to return parameter for specified value type.");

            }

        }

    }
}
