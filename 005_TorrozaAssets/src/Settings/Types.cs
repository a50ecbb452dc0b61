namespace Torroza.Assets.Settings
{
    /// <summary>
    /// Identyfikator ustawień programu
    /// </summary>
    public enum Types
    {
        ///<summary>
        /// Domyślny język programu
        ///</summary> 
        DefaultLanguage,

        ///<summary>
        /// Typ podłączonego terminala
        ///</summary> 
        Terminal,

        /// <summary>
        /// Identifiers take their values from position, so inserting one here or above renumbers
        /// everything below.
        /// </summary>
        InstallationOnSd,

        ///<summary>
        /// Informacja o setupie testowym
        ///</summary> 
        NotifiedAboutTestVersion,

        ///<summary>
        /// Zmienna uruchamiana dla testera przy budowaniu wersji stabilnej, odpowiednia wydłuża czas do uaktualnienia.
        ///</summary> 
        IsStableVersion,

        ///<summary>
        /// Skrócenie czasu na uaktualnienie dla testerów aplikacji (okienko nie będzie pojawiać na starcie aplikacji).
        ///</summary> 
        DoNotShowTestVersionAgain,

        ///<summary>
        /// Skrócenie czasu na uaktualnienie dla testerów aplikacji konkretnej wersji (okienko nie będzie pojawiać na starcie aplikacji).
        ///</summary> 
        DoNotShowTestVersionInfoAgainVersion,

        AesServiceLogin,

        ///<summary>
        /// AES
        ///</summary> 
        AesServiceUpdateDate,

        ///<summary>
        /// Format daty exportu
        ///</summary> 
        ExportDateFormat,

        ///<summary>
        /// Liczba miejsc po przecinku dla wolumenu w exporcie
        ///</summary> 
        ExportVolumeDecimalPlaces,

        AlarmStandingWaterMeters,

        InkasentMobile2LicenceKey,

        IsRouteManagerExpanded,
        /// <summary>
        /// Adding new identifiers after this one leaves existing numeric values unchanged.
        /// </summary>
        AddressStructureWidth,

        LicenceServerAddress,

        UpdaterAddress,

        Im4Licence
    }
}
