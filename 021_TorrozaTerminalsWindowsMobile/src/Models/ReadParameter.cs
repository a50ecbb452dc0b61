/*
 * Wraps one parameter of a read, either built from a stored read data row or taken from an
 * existing parameter object.
 */
using System;
using AT.Models.Parameters;
using AT.Models.Reads;
using Torroza.Models.Reads;
using static Torroza.Terminals.WindowsMobile.Database.DataSet;

namespace Torroza.Terminals.WindowsMobile.Models
{
    using Types = AT.Models.Parameters.Types;
    public class ReadParameter : ReadData, IReadParameter
    {
        public IParameter Parameter { get; set; }

        public ReadParameter(ReadDataRow row, Read read) : base(read)
        {
            // The value held in tariff is cast to ValueTypes for CreateParameter; the actual
            // tariff comes from the Tariff column.
            var tariff = row.ValueType;
            var type = row.Type;
            var value = row.Value;
            var devicePath = row.IsDevicePathNull() ? null : row.DevicePath;
            byte? selectedTariff = row.IsTariffNull() ? (byte?) null : row.Tariff;
            SiPrefixes? prefix = row.IsPrefixNull() ? (SiPrefixes?) null : (SiPrefixes) row.Prefix;
            Parameter = Helper.CreateParameter((ValueTypes)tariff, (Types)type, value, devicePath, selectedTariff, prefix);
            // These lines set the optional columns on the created parameter directly, with each
            // null column becoming null; BillingPeriodType is set only here, since CreateParameter
            // does not receive it.
            Parameter.Tariff = row.IsTariffNull() ? (byte?)null : row.Tariff;
            Parameter.DevicePath = row.IsDevicePathNull() ? null : row.DevicePath;
            Parameter.Unit = row.IsUnitNull() ? (Units?)null : (Units)row.Unit;
            Parameter.Prefix = row.IsPrefixNull() ? (SiPrefixes?)null : (SiPrefixes)row.Prefix;
            Parameter.BillingPeriodType = row.IsBillingPeriodTypeNull() ? (BillingPeriodType?)null : (BillingPeriodType)row.BillingPeriodType;
        }

        /// <summary>
        /// Keeps the given instance, so a change to it shows in every entry that holds it.
        /// </summary>
        public ReadParameter(Read read,IParameter parameter) : base(read)
        {
            Parameter = parameter;
        }


    }
}
