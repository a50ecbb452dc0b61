/*
 * Lists the export kinds, each with a fixed integer value.
 */
namespace Torroza.Files.Export.Classes
{
    public enum ExportTypes
    {
        InkasentPc2Reads,
        InkasentPc2AddressStructure,
        InkasentWatermeterReads,
        Excel,
        SelreVia,
        /// <summary>
        /// The explicit 6 leaves no member at 5, so the members after it take 7 through 11.
        /// </summary>
        StandardExcel = 6,
        InkasentGasmeterReads,
        InkasentHeatmeterReads,
        InkasentHeatdivisorsReads,
        SelectedColumnsInPanel,
        AlarmReads,
        DiagnosticReads,
        /// <summary>
        /// Numbering restarts at 20, so the next two members are 21 and 22.
        /// </summary>
        MonthlyWatermeterReadsReport = 20,
        InkasentPc3AddressStructure,
        ExportTemplateBasedReadsInPanel
    }
}
