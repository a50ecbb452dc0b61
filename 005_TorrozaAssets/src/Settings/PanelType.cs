namespace Torroza.Assets.Settings
{
    /// <summary>
    /// Panels in the main menu
    /// </summary>
    public enum PanelType
    {
        ///<summary>
        /// Water meters
        ///</summary> 
        WatermeterPanel,

        ///<summary>
        /// Water meters monthly report
        ///</summary> 
        WatermeterMonthlyReport,

        ///<summary>
        /// Heat meters
        ///</summary> 
        HeatmeterPanel,
          
        ///<summary>
        /// Heat dividiers
        ///</summary> 
        HeatdivisorsPanel,

        ///<summary>
        /// Gas meters
        ///</summary> 
        GasmeterPanel,

        ///<summary>
        /// Diagnostics
        ///</summary> 
        DiagnosticsPanel,

        ///<summary>
        /// Alarms
        ///</summary> 
        AlarmsPanel,

        /// <summary>
        /// Panel values come from position; inserting a member above shifts this and every
        /// following value.
        /// </summary>
        HeatPanel,

        ///<summary>
        /// Alarms and diagnostics 
        ///</summary> 
        AlarmDiagnosticsPanel,

        ///<summary>
        /// AddresStructure
        ///</summary> 
        AddressStructurePanel,

        ///<summary>
        /// Reads not tied to one panel
        ///</summary> 
        Readings,

        PanelTf, PanelTemperature, PanelLevel, PanelList, PanelByMap, PanelByList
    }

    /// <summary>
    /// Each step is a distinct bit, so combined steps stay distinguishable: AddressNodes | Routes =
    /// 5.
    /// </summary>
    public enum ProgressItemType
    {
        AddressNodes = 1,
        MeasurementPoints = 2,
        Routes = 4,
        AddressNodeRoutes = 8,
        Reads = 16,
        PinDeviceType = 32
    }
}
