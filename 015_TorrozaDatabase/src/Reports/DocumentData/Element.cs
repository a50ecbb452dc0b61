/*
 * Shared vocabulary for report documents: enums for font style, colour, alignment, orientation,
 * page size, table content, cell data types, filters and cell resources, plus IElement, the layout
 * settings an element exposes: background colour, four paddings and page orientation.
 */
using System;

namespace Torroza.Database.Reports.DocumentData
{
    public enum FontStyle
    {
        Regular = 1,
        Bold,
        Italic,
        Underlined,
    }
    public enum Color
    {
        BLACK = 1,
        BLUE,
        CYAN,
        DARK_GRAY,
        GRAY,
        GREEN,
        LIGHT_GRAY,
        MAGENTA,
        ORANGE,
        /// <summary>
        /// PINK is set to 16, so it and the members after it (17 to 20) do not follow on from
        /// ORANGE at 9; inserting a member after PINK would shift the rest.
        /// </summary>
        PINK = 16,
        RED,
        WHITE,
        YELLOW,
        VERYLIGHT_GRAY,
    }
    public enum Align
    {
        Left = 1,
        Right,
        Center,
        Justify,
    }
    public enum Orientation
    {
        Horizontal = 1,
        Vertical,
    }
    /// <summary>
    /// Unlike the other enums this one starts at 0, with every value explicit and jumps after A8 (9
    /// to 16) and after B7 (25 to 32).
    /// </summary>
    public enum PageSize
    {
        A0 = 0,
        A1 = 1,
        A10 = 2,
        A2 = 3,
        A3 = 4,
        A4 = 5,
        A5 = 6,
        A6 = 7,
        A7 = 8,
        A8 = 9,
        A9 = 16,
        B0 = 17,
        B1 = 18,
        B10 = 19,
        B2 = 20,
        B3 = 21,
        B4 = 22,
        B5 = 23,
        B6 = 24,
        B7 = 25,
        B8 = 32,
        B9 = 33,
        LEGAL = 34,
        LETTER = 35,
        NOTE = 36,
        POSTCARD = 37,
        SMALL_PAPERBACK = 38,
        TABLOID = 39,
    }
    public enum TableDataContentType
    {
        Summary = 1,
        MainMeterBalance,
        MeasururementPointUsage,
        FragmentaryUsage,
        BuildingBalance,
        MeasurementPoints,
        MeasurementPointDiffRegulatoryHeader,
        MeasurementPointDiffRegulatoryData,
        PartialUsages,
    }
    public enum ReportDatatType
    {
        String = 1,
        Decimal,
        Int,
        DateTimeOffset,
        MultiString
    }

    public enum FilterType
    {
        Disctinct = 1,
        Field,
        DateTime,
        Address,
    }
    public enum CellResourceType
    {
        MeasurementPoint = 1,
        Device,
        DeviceType,
        AddressNode,
    }

    public interface IElement
    {
        Color BackgroundColor { get; set; }
        float PaddingTop { get; set; }
        float PaddingBottom { get; set; }
        float PaddingLeft { get; set; }
        float PaddingRight { get; set; }
        Orientation PageOrientation { get; set; }
    }
}
