/*
 * Computes byte lengths of wireless M-Bus data record headers and checks logged read dates.
 * GetDrhLength counts the DIF, DIFE, VIF and VIFE bytes present on a parameter.
 * GetDrhWithLVarLength adds the length byte that variable-length data carries, and
 * GetDrhWithDataLength adds the register's data length on top. Each builds on the previous one.
 */
using System;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Devices;

namespace AT.Communication.Devices.Wmbus.Terminals
{
    static class WmbusHelpers
    {
        /// <summary>
        /// Example: a DIB with two DIFEs and a VIB with no VIFEs give 1 + 2 + 1 = 4 bytes; a
        /// missing DIB or VIB adds nothing.
        /// </summary>
        internal static int GetDrhLength(Parameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            int length = 0;
            if (parameter.DIB != null)
            {
                length++;
            }
            if (parameter.DIB != null && parameter.DIB.Dife != null)
            {
                length += parameter.DIB.Dife.Length;
            }
            if (parameter.VIB != null)
            {
                length++;
            }
            if (parameter.VIB != null && parameter.VIB.Vife != null)
            {
                length += parameter.VIB.Vife.Length;
            }
            return length;
        }

        /// <summary>
        /// Reads parameter.DIB.DataField without a null check, so the parameter must have a DIB.
        /// </summary>
        internal static int GetDrhWithLVarLength(Parameter parameter)
        {
            var length = GetDrhLength(parameter);
            if (parameter.DIB.DataField.Type == DataFieldTypes.DIF_VARIABLE_LENGTH)
            {
                length++;
            }
            return length;
        }

        internal static int GetDrhWithDataLength(IRegister register, Parameter parameter)
        {
            return GetDrhWithLVarLength(parameter) + register.Length;
        }
    }

    internal static class LoggedReadDateValidator
    {
        /// <summary>
        /// Valid only when strictly after the last log and no later than the predicted next one: a
        /// date equal to lastLogDate fails, and one equal to nextPredictedLogDate passes.
        /// </summary>
        public static bool IsValid(DateTime currentDate, DateTime lastLogDate, DateTime nextPredictedLogDate)
        {
            return currentDate > lastLogDate && currentDate <= nextPredictedLogDate;
        }
    }
}
