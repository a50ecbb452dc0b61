namespace Torroza.Files.Export.Classes
{
    /// <summary>
    /// Dostępne typy eksportu - używane w celu rozróżnienia eksportów wszystkich typów dokonywanych po stronie aplikacji.
    /// </summary>
    public enum ExportTypes
    {
        /// <summary>
        /// Eksport odczytów urządzeń w formacie plików używanym w aplikacji Inkasent PC 2.0..
        /// </summary>
        InkasentPc2Reads,
        /// <summary>
        /// Eksport odczytów urządzeń w formacie plików używanym w aplikacji Inkasent PC 2.0 wraz ze strukturą adresową,
        /// w skład której wchodzą następujące elementy: grupa, budynek, klatka schodowa i mieszkanie.
        /// </summary>
        InkasentPc2AddressStructure,
        /// <summary>
        /// Eksport odczytów wodomierzowych w formacie plików używanym w aplikacji Inkasent Watermeter.
        /// </summary>
        InkasentWatermeterReads,
        /// <summary>
        /// Eksport dowolnych odczytów urządzeń w formacie używanym w aplikacji Microsoft Excel.
        /// </summary>
        Excel,
        /// <summary>
        /// Eksport odczytów urządzeń w formacie plików używanym w programach zewnętrznego przedsiębiorstwa wodociągowego.
        /// </summary>
        SelreVia,
        /// <summary>
        /// Eksport danych w standardowym formacie plików używanym w aplikacji Microsoft Excel.
        /// </summary>
        StandardExcel = 6,
        /// <summary>
        /// Eksport odczytów urządzeń w formacie plików używanym w aplikacji Inkasent Gasmeter.
        /// </summary>
        InkasentGasmeterReads,
        /// <summary>
        /// Eksport odczytów urządzeń w formacie plików używanym w aplikacji Inkasent Heatmeter.
        /// </summary>
        InkasentHeatmeterReads,
        /// <summary>
        /// Eksport odczytów urządzeń w formacie plików używanym w aplikacji Inkasent Heatdivisors.
        /// </summary>
        InkasentHeatdivisorsReads,
        /// <summary>
        /// Eksport odczytów urządzeń urządzeń w formacie pliku używanym w aplikacji Microsoft Excel
        /// - eksportowane są dane tylko kolumn, które zostały jawnie wybrane w parametrach eksportu.
        /// </summary>
        SelectedColumnsInPanel,
        /// <summary>
        /// Eksport listy alarmów oraz odczytów urządzeń w formacie pliku używanym w aplikacji Microsoft Excel.
        /// </summary>
        AlarmReads,
        /// <summary>
        /// Eksport miesięcznego raportu wodomierzowego w formacie pliku używanym w aplikacji Microsoft Excel
        /// </summary>
        MonthlyWatermeterReadsReport = 20
    }
}
