/*
 * Report table cell carrying the text shown, a typed value to sort by, and layout data, in a form
 * XmlSerializer can write. Each typed constructor first runs the default one for the shared
 * defaults, then sets the sort value and overrides alignment, data type or filter type for its
 * kind. The ShouldSerialize methods follow the XmlSerializer naming pattern, so members still at
 * their default or empty are left out of the XML.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace Torroza.Database.Reports.DocumentData
{
    /// <summary>
    /// ValueToSort is typed object, so the runtime types it may hold are declared here for the
    /// serializer.
    /// </summary>
    [XmlInclude(typeof(DateTimeOffset))]
    [XmlInclude(typeof (ListOfStrings))]
    public class Cell
    {
        public Cell()
        {
            Alignment = Align.Left;
            DataType = ReportDatatType.String;
            FilterType = DocumentData.FilterType.Field;
            ForegroundColor = Color.BLACK;
            BackgroundColor = Color.WHITE;
            Borders = new bool[4];
        }

        public Cell(string value, CellResourceType? cellResourceType = null, int? resourceId = null)
            : this()
        {
            Value = value;
            // Text cells sort by a padded copy of their text rather than by the text itself.
            ValueToSort = NormalizeString(value);
            CellResourceType = cellResourceType;
            ResourceId = resourceId;
        }

        public Cell(string value, decimal? valueToSort, CellResourceType? cellResourceType = null, int? resourceId = null)
            : this()
        {
            Value = value;
            ValueToSort = valueToSort;
            CellResourceType = cellResourceType;
            ResourceId = resourceId;
            Alignment = Align.Right;
            DataType = ReportDatatType.Decimal;
        }

        public Cell(string value, DateTimeOffset? valueToSort, CellResourceType? cellResourceType = null, int? resourceId = null)
            : this()
        {
            Value = value;
            ValueToSort = valueToSort;
            CellResourceType = cellResourceType;
            ResourceId = resourceId;
            Alignment = Align.Center;
            FilterType = DocumentData.FilterType.DateTime;
            DataType = ReportDatatType.DateTimeOffset;
        }

        public Cell(int? value, CellResourceType? cellResourceType = null, int? resourceId = null)
            : this()
        {
            // A null value gives an empty display string and a null sort value; invariant culture
            // keeps the digits free of local formatting.
            Value = value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
            ValueToSort = value;
            CellResourceType = cellResourceType;
            ResourceId = resourceId;
            Alignment = Align.Right;
            DataType = ReportDatatType.Int;
        }

        public Cell(ListOfStrings value)
            : this()
        {
            // value must not be null; the list object itself becomes the sort value.
            Value = value.ToString();
            ValueToSort = value;
            DataType = ReportDatatType.MultiString;
        }
        public CellResourceType? CellResourceType { get; set; }

        public FilterType? FilterType { get; set; }

        public int? ResourceId { get; set; }

        public string Value { get; set; }

        public object ValueToSort { get; set; }

        public Align Alignment { get; set; }

        public bool[] Borders;

        public ReportDatatType DataType { get; set; }

        public Font Font;

        public Color? ForegroundColor { get; set; }

        public Color? BackgroundColor { get; set; }

        public override string ToString()
        {
            return Value ?? string.Empty;
        }

        private string NormalizeString(string str)
        {
            if (str != null)
            {
                // The capturing group keeps the digit runs in the result. For "Item 7b12" the
                // parts are "Item ", "7", "b", "12" and "". Each digit run is right-aligned to
                // width 10 and its spaces turned to zeros, giving "Item 0000000007b0000000012", so
                // numbers compare by value in string order. Runs longer than ten digits stay as
                // they are, and runs too large for a long fail to parse and are also left
                // unpadded.
                string[] parts = System.Text.RegularExpressions.Regex.Split(str, "([0-9]+)");
                for (int i = 0; i < parts.Count(); i++)
                {
                    long val;
                    if (long.TryParse(parts[i], out val))
                        parts[i] = string.Format("{0,10}", parts[i]).Replace(" ", "0");
                }
                return string.Join(string.Empty, parts);
            }
            return null;
        }
        public bool ShouldSerializeCellResourceType() { return CellResourceType.HasValue; }

        public bool ShouldSerializeFilterType() { return FilterType.HasValue; }

        /// <summary>
        /// ResourceId is written only when CellResourceType is also set.
        /// </summary>
        public bool ShouldSerializeResourceId() { return CellResourceType.HasValue ? ResourceId.HasValue : false; }

        public bool ShouldSerializeValue() { return Value != null; }

        public bool ShouldSerializeValueToSort() { return ValueToSort != null; }

        public bool ShouldSerializeAlignment() { return Alignment != Align.Left; }

        public bool ShouldSerializeDataType() { return DataType != ReportDatatType.String; }

        /// <summary>
        /// Only BLACK, the constructor default, is left out, so a null colour is still written;
        /// BackgroundColor has no such method and is always written.
        /// </summary>
        public bool ShouldSerializeForegroundColor() { return ForegroundColor != Color.BLACK; }
    }
}
