namespace Torroza.Files.Export.OutputDatas
{
    /// <summary>
    /// One output row of an export.
    /// </summary>
    public interface IExportData
    {
    }
}
