/*
 * Names the thirteen columns of an import CSV row, numbered 0 to 12 in order.
 */
namespace Torroza.Import.Classes
{
    enum CsvFileColumns
    {
        Group,
		Building,
		Staircase,
		Local,
		Owner,
		RadioNumber,
		MeterType,
		Location,
		MediumKind,
		Note,
		DeviceType,
		DeviceModel,
        MainMeasurementPointName
    }
}
