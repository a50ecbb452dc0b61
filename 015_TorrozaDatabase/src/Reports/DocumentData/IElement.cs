/*
 * Layout properties shared by report elements: background colour, four paddings and page
 * orientation, all settable.
 */
namespace Torroza.Database.Reports.DocumentData
{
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
