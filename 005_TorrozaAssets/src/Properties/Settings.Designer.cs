namespace Torroza.Assets.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.6.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("pl-PL")]
        public string DefaultLanguage {
            get {
                return ((string)(this["DefaultLanguage"]));
            }
            set {
                this["DefaultLanguage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Android")]
        public global::Torroza.Terminals.Types Terminal {
            get {
                return ((global::Torroza.Terminals.Types)(this["Terminal"]));
            }
            set {
                this["Terminal"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TerminalSetting_InstallationOnSd {
            get {
                return ((bool)(this["TerminalSetting_InstallationOnSd"]));
            }
            set {
                this["TerminalSetting_InstallationOnSd"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsVisibility_WatermeterReads {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsVisibility_WatermeterReads"]));
            }
            set {
                this["ColumnsVisibility_WatermeterReads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsAliases_WatermeterReads {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsAliases_WatermeterReads"]));
            }
            set {
                this["ColumnsAliases_WatermeterReads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsVisibility_HeatmeterReads {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsVisibility_HeatmeterReads"]));
            }
            set {
                this["ColumnsVisibility_HeatmeterReads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsAliases_HeatmeterReads {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsAliases_HeatmeterReads"]));
            }
            set {
                this["ColumnsAliases_HeatmeterReads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsVisibility_HeatdivisorReads {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsVisibility_HeatdivisorReads"]));
            }
            set {
                this["ColumnsVisibility_HeatdivisorReads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsAliases_HeatdivisorReads {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsAliases_HeatdivisorReads"]));
            }
            set {
                this["ColumnsAliases_HeatdivisorReads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsVisibility_GasmeterReads {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsVisibility_GasmeterReads"]));
            }
            set {
                this["ColumnsVisibility_GasmeterReads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsAliases_GasmeterReads {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsAliases_GasmeterReads"]));
            }
            set {
                this["ColumnsAliases_GasmeterReads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsVisibility_AlarmReads {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsVisibility_AlarmReads"]));
            }
            set {
                this["ColumnsVisibility_AlarmReads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsAliases_AlarmReads {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsAliases_AlarmReads"]));
            }
            set {
                this["ColumnsAliases_AlarmReads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsVisibility_DiagnosticsReads {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsVisibility_DiagnosticsReads"]));
            }
            set {
                this["ColumnsVisibility_DiagnosticsReads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsAliases_DiagnosticsReads {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsAliases_DiagnosticsReads"]));
            }
            set {
                this["ColumnsAliases_DiagnosticsReads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NotifiedAboutTestVersion {
            get {
                return ((bool)(this["NotifiedAboutTestVersion"]));
            }
            set {
                this["NotifiedAboutTestVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsStable {
            get {
                return ((bool)(this["IsStable"]));
            }
            set {
                this["IsStable"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DoNotShowTestVersionInfoAgain {
            get {
                return ((bool)(this["DoNotShowTestVersionInfoAgain"]));
            }
            set {
                this["DoNotShowTestVersionInfoAgain"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DoNotShowTestVersionInfoAgainVersion {
            get {
                return ((string)(this["DoNotShowTestVersionInfoAgainVersion"]));
            }
            set {
                this["DoNotShowTestVersionInfoAgainVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AesServiceLogin {
            get {
                return ((string)(this["AesServiceLogin"]));
            }
            set {
                this["AesServiceLogin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.DateTime AesServiceUpdateDate {
            get {
                return ((global::System.DateTime)(this["AesServiceUpdateDate"]));
            }
            set {
                this["AesServiceUpdateDate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AlarmStandingWaterMeters {
            get {
                return ((string)(this["AlarmStandingWaterMeters"]));
            }
            set {
                this["AlarmStandingWaterMeters"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsVisibility_WatermeterMonthlyReport {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsVisibility_WatermeterMonthlyReport"]));
            }
            set {
                this["ColumnsVisibility_WatermeterMonthlyReport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ColumnsAliases_WatermeterMonthlyReport {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnsAliases_WatermeterMonthlyReport"]));
            }
            set {
                this["ColumnsAliases_WatermeterMonthlyReport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DiagnosticMode {
            get {
                return ((bool)(this["DiagnosticMode"]));
            }
            set {
                this["DiagnosticMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AvailableAlarms {
            get {
                return ((string)(this["AvailableAlarms"]));
            }
            set {
                this["AvailableAlarms"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("yyyy-MM-dd HH:mm:ss")]
        public string ExportDateFormat {
            get {
                return ((string)(this["ExportDateFormat"]));
            }
            set {
                this["ExportDateFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int ExportVolumeDecimalPlaces {
            get {
                return ((int)(this["ExportVolumeDecimalPlaces"]));
            }
            set {
                this["ExportVolumeDecimalPlaces"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InkasentMobile2Licence {
            get {
                return ((string)(this["InkasentMobile2Licence"]));
            }
            set {
                this["InkasentMobile2Licence"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsRouteManagerExpanded {
            get {
                return ((bool)(this["IsRouteManagerExpanded"]));
            }
            set {
                this["IsRouteManagerExpanded"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public double AddressStructureWidth {
            get {
                return ((double)(this["AddressStructureWidth"]));
            }
            set {
                this["AddressStructureWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-8\"?><ExportTemplateSettings xmlns:xsi=\"http://www.w3" +
            ".org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><Column" +
            "s><string>MeasurementPointName</string><string>Building</string><string>Staircase<" +
            "/string><string>Local</string><string>MeasuredValue</string><string>DeviceType</s" +
            "tring><string>RadioNumber</string><string>ReadKind</string><string>MeasuremenDate</" +
            "string><string>WatermeterNumber</string><string>VolumeWithUnit</string><string>Rev" +
            "erseVolumeWithUnit</string></Columns><Format><ColumnSeparator>;</ColumnSeparator><" +
            "TextQualifier>\"</TextQualifier><DecimalPart><Rounding>Round</Rounding><NumberO" +
            "fDecimalPlaces>3</NumberOfDecimalPlaces><DecimalSeparator>46</DecimalSeparator></Decim" +
            "alPart><DatetimeFormat>yyyy-MM-dd HH:mm:ss</DatetimeFormat><FileSettings><Encoding>U" +
            "tf8WithSignature</Encoding><EndOfLineSeparator>Crlf</EndOfLineSeparator></FileSettings><" +
            "IncludeHeaderRow>true</IncludeHeaderRow></Format></ExportTemplateSettings>")]
        public string WatermeterExportTemplate {
            get {
                return ((string)(this["WatermeterExportTemplate"]));
            }
            set {
                this["WatermeterExportTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?><ExportTemplateSettings xmlns:xsi=\"http://www" +
            ".w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><C" +
            "olumns><string>MeasurementPointName</string><string>Group</string><string>Building" +
            "</string><string>Staircase</string><string>Local</string><string>Owner</string></C" +
            "olumns><Format><ColumnSeparator>;</ColumnSeparator><TextQualifier>\"</TextQualifie" +
            "r><DecimalPart><Rounding>Round</Rounding><NumberOfDecimalPlaces>3</NumberOfDecimalPlaces" +
            "><DecimalSeparator>46</DecimalSeparator></DecimalPart><DatetimeFormat>yyyy-MM-dd HH:mm:" +
            "ss</DatetimeFormat><FileSettings><Encoding>Utf8WithSignature</Encoding><EndOfLineSepara" +
            "tor>Crlf</EndOfLineSeparator></FileSettings><IncludeHeaderRow>true</IncludeHeaderRow></" +
            "Format></ExportTemplateSettings>")]
        public string WatermeterMonthlyExportTemplate {
            get {
                return ((string)(this["WatermeterMonthlyExportTemplate"]));
            }
            set {
                this["WatermeterMonthlyExportTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ExportTemplateSettings xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xml" +
            "ns:xsd=\"http://www.w3.org/2001/XMLSchema\"><Columns><string>MeasurementPointName<" +
            "/string><string>Building</string><string>Staircase</string><string>Local</string><s" +
            "tring>DeviceType</string><string>RadioNumber</string><string>ReadKind</string><stri" +
            "ng>MeasurementKind</string><string>MeasuremenDate</string><string>VolumeWithUnit</st" +
            "ring><string>Energy</string><string>EnergyUnit</string><string>FlowTemperatureWithU" +
            "nit</string><string>ReturnTemperatureWithUnit</string><string>Volume1WithUnit</stri" +
            "ng><string>Volume2WithUnit</string><string>FlowWithUnit_m3_h</string><string>ClientNu" +
            "mber</string><string>ManufacturerNumber</string></Columns><Format><ColumnSeparator>;<" +
            "/ColumnSeparator><TextQualifier>\"</TextQualifier><DecimalPart><Rounding>Round</Round" +
            "ing><NumberOfDecimalPlaces>3</NumberOfDecimalPlaces><DecimalSeparator>46</DecimalSeparator" +
            "></DecimalPart><DatetimeFormat>yyyy-MM-dd HH:mm:ss</DatetimeFormat><FileSettings><Encodin" +
            "g>Utf8WithSignature</Encoding><EndOfLineSeparator>Crlf</EndOfLineSeparator></FileSettings>" +
            "<IncludeHeaderRow>true</IncludeHeaderRow></Format></ExportTemplateSettings>")]
        public string HeatmeterExportTemplate {
            get {
                return ((string)(this["HeatmeterExportTemplate"]));
            }
            set {
                this["HeatmeterExportTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ExportTemplateSettings xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xml" +
            "ns:xsd=\"http://www.w3.org/2001/XMLSchema\"><Columns><string>MeasurementPointName<" +
            "/string><string>Building</string><string>Staircase</string><string>Local</string><s" +
            "tring>DeviceType</string><string>RadioNumber</string><string>ReadKind</string><stri" +
            "ng>MeasuremenDate</string><string>Indication</string><string>AccountingPeriodStartD" +
            "ate</string><string>AverageCurrentTemperature</string><string>AccountingPeriodType<" +
            "/string><string>PreviousAccountingPeriodIndication</string><string>PreviousAccounti" +
            "ngPeriodAverageTemperatureWithUnit</string><string>SealRemovalDateTime</string></Col" +
            "umns><Format><ColumnSeparator>;</ColumnSeparator><TextQualifier>\"</TextQualifier><De" +
            "cimalPart><Rounding>Round</Rounding><NumberOfDecimalPlaces>3</NumberOfDecimalPlaces><Decim" +
            "alSeparator>46</DecimalSeparator></DecimalPart><DatetimeFormat>yyyy-MM-dd HH:mm:ss</Datetim" +
            "eFormat><FileSettings><Encoding>Utf8WithSignature</Encoding><EndOfLineSeparator>Crlf</EndOf" +
            "LineSeparator></FileSettings><IncludeHeaderRow>true</IncludeHeaderRow></Format></ExportTempla" +
            "teSettings>")]
        public string HeatdivisorExportTemplate {
            get {
                return ((string)(this["HeatdivisorExportTemplate"]));
            }
            set {
                this["HeatdivisorExportTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ExportTemplateSettings xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xml" +
            "ns:xsd=\"http://www.w3.org/2001/XMLSchema\"><Columns><string>MeasurementPointName<" +
            "/string><string>Building</string><string>Staircase</string><string>Local</string><s" +
            "tring>DeviceType</string><string>RadioNumber</string><string>ReadKind</string><stri" +
            "ng>MeasuremenDate</string><string>VolumeWithUnit</string><string>VolumeCorrectedWith" +
            "Unit</string><string>EnergyWithUnit</string><string>VolumeTariff1WithUnit</string><s" +
            "tring>VolumeTariff2WithUnit</string></Columns><Format><ColumnSeparator>;</ColumnSepa" +
            "rator><TextQualifier>\"</TextQualifier><DecimalPart><Rounding>Round</Rounding><Number" +
            "OfDecimalPlaces>3</NumberOfDecimalPlaces><DecimalSeparator>46</DecimalSeparator></DecimalPart" +
            "><DatetimeFormat>yyyy-MM-dd HH:mm:ss</DatetimeFormat><FileSettings><Encoding>Utf8WithSignatu" +
            "re</Encoding><EndOfLineSeparator>Crlf</EndOfLineSeparator></FileSettings><IncludeHeaderRow>t" +
            "rue</IncludeHeaderRow></Format></ExportTemplateSettings>")]
        public string GasmeterExportTemplate {
            get {
                return ((string)(this["GasmeterExportTemplate"]));
            }
            set {
                this["GasmeterExportTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ExportTemplateSettings xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xml" +
            "ns:xsd=\"http://www.w3.org/2001/XMLSchema\"><Columns><string>MeasurementPointName<" +
            "/string><string>Building</string><string>Staircase</string><string>Local</string><s" +
            "tring>DeviceType</string><string>RadioNumber</string><string>ReadKind</string><stri" +
            "ng>MeasuremenDate</string><string>RemainingWorkTime</string><string>DeviceDate</stri" +
            "ng><string>ManufacturerCode</string><string>Afc</string><string>Rssi</string><string" +
            ">BatteryVoltage</string><string>BatteryWorkTime</string><string>ExternalTemperature" +
            "</string><string>ErrorCode</string></Columns><Format><ColumnSeparator>;</ColumnSepa" +
            "rator><TextQualifier>\"</TextQualifier><DecimalPart><Rounding>Round</Rounding><Number" +
            "OfDecimalPlaces>3</NumberOfDecimalPlaces><DecimalSeparator>46</DecimalSeparator></DecimalPart" +
            "><DatetimeFormat>yyyy-MM-dd HH:mm:ss</DatetimeFormat><FileSettings><Encoding>Utf8WithSignatu" +
            "re</Encoding><EndOfLineSeparator>Crlf</EndOfLineSeparator></FileSettings><IncludeHeaderRow>t" +
            "rue</IncludeHeaderRow></Format></ExportTemplateSettings>")]
        public string DiagnosticsExportTemplate {
            get {
                return ((string)(this["DiagnosticsExportTemplate"]));
            }
            set {
                this["DiagnosticsExportTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ExportTemplateSettings xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xml" +
            "ns:xsd=\"http://www.w3.org/2001/XMLSchema\"><Columns><string>MeasurementPointName<" +
            "/string><string>Building</string><string>Staircase</string><string>Local</string><s" +
            "tring>DeviceType</string><string>RadioNumber</string><string>ReadKind</string><stri" +
            "ng>MeasuremenDate</string><string>AlarmType</string><string>Duration</string><strin" +
            "g>OccurrencesCount</string><string>Value</string><string>FirstOcurence</string><strin" +
            "g>LastOcurence</string><string>IsActive</string></Columns><Format><ColumnSeparator>;</Co" +
            "lumnSeparator><TextQualifier>\"</TextQualifier><DecimalPart><Rounding>Round</Rounding><Nu" +
            "mberOfDecimalPlaces>3</NumberOfDecimalPlaces><DecimalSeparator>46</DecimalSeparator></Decimal" +
            "Part><DatetimeFormat>yyyy-MM-dd HH:mm:ss</DatetimeFormat><FileSettings><Encoding>Utf8WithSigna" +
            "ture</Encoding><EndOfLineSeparator>Crlf</EndOfLineSeparator></FileSettings><IncludeHeaderRow>" +
            "true</IncludeHeaderRow></Format></ExportTemplateSettings>")]
        public string AlarmsExportTemplate {
            get {
                return ((string)(this["AlarmsExportTemplate"]));
            }
            set {
                this["AlarmsExportTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8088")]
        public string LicenceServerAddress {
            get {
                return ((string)(this["LicenceServerAddress"]));
            }
            set {
                this["LicenceServerAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://software.updates.example/inkasentpc4/")]
        public string UpdaterAddress {
            get {
                return ((string)(this["UpdaterAddress"]));
            }
            set {
                this["UpdaterAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Im4Licence {
            get {
                return ((string)(this["Im4Licence"]));
            }
            set {
                this["Im4Licence"] = value;
            }
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
