namespace Torroza.Import.Classes
{
    /// <summary>
    /// Values are zero-based column positions in a CSV row. Renumbering them shifts which field
    /// every column is read into.
    /// </summary>
    internal enum CsvFileColumns
    {
        // Строка заголовка
        Group = 0, // Группа
        Building = 1, // Корпус (Многоквартирный дом)
        Staircase = 2, // Подъезд
        Local = 3, // Жилое помещение (Локация)
        Owner = 4, // Клиент (Владелец)
        RadioNumber = 5, // Номер радиомодуля
        MeterType = 6, // Тип счётчика == DeviceModel
        Location = 7, // Расположение счётчика
        MediumKind = 8, // Тип счётчика == DeviceType, Вид коммунальной услуги
        Note = 9, // Примечание
        DeviceType = 10, // Тип устройства
        DeviceModel = 11, // Модель устройства
        MeterNumber = 12, // Заводской номер счётчика (Серийный номер)
        MeasurementPointName = 13, // Наименование точки измерения
        BuildingComment = 14, // Примечание (Комментарий к дому)
        StaircaseComment = 15, // Примечание (Комментарий к подъезду)
        LocalComment = 16, // Примечание (Комментарий к помещению)
        Route = 17, // Имя маршрута
        Latitude = 18, // Координата "Широта"
        /// <summary>
        /// Longitude is the last column, so a full row has 20 fields, indexes 0 to 19.
        /// </summary>
        Longitude = 19 // Координата "Долгота"
    }
}
