using Torroza.Models.Routes;

namespace Torroza.Database.Local.Views
{
    /// <summary>
    /// Address parts for a read view, each holding the object's text together with its number. The
    /// ToSort fields carry the keys used for ordering.
    /// </summary>
    public interface IViewAddress
    {
        string Group { get; set; } //текст адресного объекта + номер адресного объекта пример: "г. Владивосток"
        string Building { get; set; } //текст адресного объекта + номер адресного объекта пример: "ул. Березовая, д. 32"
        string Staircase { get; set; } //текст адресного объекта + номер адресного объекта пример: "Подъезд 2"
        string Local { get; set; }//текст адресного объекта + номер адресного объекта пример: "кв. 20"
        IAddressNode BuildingAddressNode { get; set; }
        string AddressToSort { get; set; }
        string GroupToSort { get; set; }
    }
}
