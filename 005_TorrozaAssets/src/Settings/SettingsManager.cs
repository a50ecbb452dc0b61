/*
 * Gives the program one place to read and write its stored user settings in
 * Torroza.Assets.Properties.Settings.Default, through a lazily created shared instance and static
 * helpers. Typed properties read single values, while SetSetting and GetSetting dispatch on a
 * Types key and check the runtime type of the boxed value before storing it. Most writers save to
 * disk at once, but the IsStable, DoNotShowTestVersionInfoAgain, DiagnosticMode2 and
 * AvailableAlarms setters change only the in-memory value until Save runs. Grid column lists,
 * column titles and export templates are kept per PanelType in separate settings, and the standing
 * water meter alarm options are stored as XML text.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Torroza.Assets.Settings.Models;
using Torroza.Models;
using Torroza.Terminals;

namespace Torroza.Assets.Settings
{
    public class SettingsManager
    {
        /// <summary>
        /// Created on the first read of Current and never cleared here, so every later read returns
        /// the same instance.
        /// </summary>
        private static SettingsManager _current;

        public static SettingsManager Current
        {
            get
            {
                // The notice check in TryToResetNotification runs only here, when the instance is
                // first created, and not on later reads.
                if (_current != null) return _current;
                _current = new SettingsManager();
                _current.TryToResetNotification();

                return _current;
            }
        }

        // The alarms left out of the default list; empty, so the default list leaves out no alarm.
        public readonly AT.Models.Events.Types[] DiagnosticAlarms = new AT.Models.Events.Types[0];

        public Torroza.Terminals.Types TerminalSetting
        {
            get { return Torroza.Assets.Properties.Settings.Default.Terminal; }
        }

        public bool InstallationOnSd
        {
            get { return Torroza.Assets.Properties.Settings.Default.TerminalSetting_InstallationOnSd; }
        }

        public bool NotifiedAboutTestVersion
        {
            get { return Torroza.Assets.Properties.Settings.Default.NotifiedAboutTestVersion; }
        }

        public string DefaultLanguage
        {
            get { return Torroza.Assets.Properties.Settings.Default.DefaultLanguage; }
        }

        /// <summary>
        /// This setter, like the one for DoNotShowTestVersionInfoAgain, changes the value only in
        /// memory, and it is kept only after Save. TryToResetNotification reads the stored value to
        /// decide whether to act.
        /// </summary>
        public bool IsStable
        {
            get { return Torroza.Assets.Properties.Settings.Default.IsStable; }
            set { Torroza.Assets.Properties.Settings.Default.IsStable = value; }
        }

        public bool DoNotShowTestVersionInfoAgain
        {
            get { return Torroza.Assets.Properties.Settings.Default.DoNotShowTestVersionInfoAgain; }
            set { Torroza.Assets.Properties.Settings.Default.DoNotShowTestVersionInfoAgain = value; }
        }
        /// <summary>
        /// Compares the version stored with the hidden-notice choice against the running assembly
        /// version. Only when they differ and the build is not marked stable does it record the
        /// running version, set DoNotShowTestVersionInfoAgain back to false and save. A choice to
        /// hide the notice therefore lasts for one version. When the versions match, or IsStable is
        /// true, nothing changes.
        /// </summary>
        private void TryToResetNotification()
        {
            var doNotShowTestVersionInfoAgainVersion =
                Torroza.Assets.Properties.Settings.Default.DoNotShowTestVersionInfoAgainVersion;
            if (Torroza.Models.Program.Current.AssemblyVersion != doNotShowTestVersionInfoAgainVersion &&
                !Torroza.Assets.Properties.Settings.Default.IsStable)
            {
                Torroza.Assets.Properties.Settings.Default.DoNotShowTestVersionInfoAgainVersion =
                    Torroza.Models.Program.Current.AssemblyVersion;
                Torroza.Assets.Properties.Settings.Default.DoNotShowTestVersionInfoAgain = false;
                Torroza.Assets.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Backed by the DiagnosticMode setting, and its setter does not save. While it is true, an
        /// empty AvailableAlarms list is not filled with defaults.
        /// </summary>
        public bool DiagnosticMode2
        {
            get { return Torroza.Assets.Properties.Settings.Default.DiagnosticMode; }
            set { Torroza.Assets.Properties.Settings.Default.DiagnosticMode = value; }
        }

        /// <summary>
        /// Setting an empty array stores empty text. Outside diagnostic mode, the next read then
        /// replaces it with the full default list rather than returning nothing.
        /// </summary>
        public AT.Models.Events.Types[] AvailableAlarms
        {
            get
            {
                // An empty stored list is filled with defaults only outside diagnostic mode. The
                // filled text stays in memory until Save, so a later read in the same run sees it
                // without refilling.
                if (string.IsNullOrEmpty(Torroza.Assets.Properties.Settings.Default.AvailableAlarms))
                {
                    if (!DiagnosticMode2)
                        SetDefoultAvailableAlarms();
                }

                // Parsing example: stored text "3;7" gives the enum values 3 and 7 in that order.
                // A piece that is not an integer, such as the empty piece left by a trailing
                // semicolon, makes int.Parse throw FormatException. A number with no named member
                // is still cast without error. In diagnostic mode with nothing stored, the empty
                // array comes from here.
                return string.IsNullOrEmpty(Torroza.Assets.Properties.Settings.Default.AvailableAlarms)
                    ? new AT.Models.Events.Types[0]
                    : Torroza.Assets.Properties.Settings.Default.AvailableAlarms
                        .Split(';')
                        .Select(s => (AT.Models.Events.Types)int.Parse(s))
                        .ToArray();
            }
            // Each value is written as the number the getter reads back. This setter does not save.
            set { Torroza.Assets.Properties.Settings.Default.AvailableAlarms = string.Join(";", value.Select(s => ((int)s).ToString())); }
        }

        /// <summary>
        /// Writes every enum member not listed in DiagnosticAlarms, in the order Enum.GetValues
        /// returns them; that list is empty, so all members are written. It repeats the caller's
        /// DiagnosticMode2 check, so it changes nothing in diagnostic mode. It goes through the
        /// AvailableAlarms setter, so nothing is saved.
        /// </summary>
        private void SetDefoultAvailableAlarms()
        {
            if (!DiagnosticMode2)
                AvailableAlarms = ((AT.Models.Events.Types[])Enum.GetValues(typeof(AT.Models.Events.Types)))
                   .Cast<AT.Models.Events.Types>()
                   .Where(e => !DiagnosticAlarms.Contains(e))
                   .ToArray();
        }

        /// <summary>
        /// Goes through Current, so the first call also creates the shared instance and runs its
        /// notice check. The value's runtime type must match what SetSetting expects for the key.
        /// </summary>
        public static void SaveSetting(Types settingType, object value)
        {
            Current.SetSetting(settingType, value);
        }

        /// <summary>
        /// These static readers go straight to the stored settings and do not touch Current, so
        /// they do not trigger the notice check.
        /// </summary>
        public static bool GetInstallationOnSdSetting()
        {
            return Torroza.Assets.Properties.Settings.Default.TerminalSetting_InstallationOnSd;
        }

        public static string GetDefaultLanguageSetting()
        {
            return Torroza.Assets.Properties.Settings.Default.DefaultLanguage;
        }

        public static Torroza.Terminals.Types GetTerminalSetting()
        {
            return Torroza.Assets.Properties.Settings.Default.Terminal;
        }

        #region [Watermeters Alarms settings]

        /// <summary>
        /// Returns the stored options, or a fresh default object when the stored text is blank or
        /// cannot be read as XML for this type. Exceptions from reading are caught here, and the
        /// defaults are not written back.
        /// </summary>
        public static Torroza.Assets.Settings.Models.AlarmsStandingWaterMetersSettings GetAlarmsStandingWaterMetersSettings()
        {
            try
            {
                // Blank text is turned into an exception so that it reaches the same catch as
                // unreadable XML. Whitespace-only text counts as blank here, whereas Deserialize
                // treats only null or empty text as missing.
                if (string.IsNullOrWhiteSpace(Torroza.Assets.Properties.Settings.Default.AlarmStandingWaterMeters))
                    throw new ArgumentOutOfRangeException();

                return Torroza.Assets.Settings.Models.AlarmsStandingWaterMetersSettings.Deserialize(Torroza.Assets.Properties.Settings.Default.AlarmStandingWaterMeters);
            }
            catch (Exception)
            {
                #region [Default setttings]
                // Default example: DiffDays 20, DiffVolume 0.003, and instant and logged reads on.
                // IsGenerateAlarm and both manual read flags keep their default false.
                return new Torroza.Assets.Settings.Models.AlarmsStandingWaterMetersSettings()
                {
                    DiffDays = 20,
                    DiffVolume = 0.003M,
                    IsInstantRead = true,
                    IsLoggedRead = true,
                };
                #endregion
            }
        }
        #endregion

        /// <summary>
        /// Returns a boxed value whose runtime type depends on the key, so callers cast it, as
        /// Updater does for the address string. Like SaveSetting, it goes through Current.
        /// </summary>
        public static object LoadSetting(Types settingType)
        {
            return Current.GetSetting(settingType);
        }

        public static bool GetNotifiedAboutTestVersionSetting()
        {
            return Torroza.Assets.Properties.Settings.Default.NotifiedAboutTestVersion;
        }

        #region [InkasentMobile2 key for premium functions]
        public static string GetInkasentMobile2LicenceSetting()
        {
            return Torroza.Assets.Properties.Settings.Default.InkasentMobile2Licence;
        }
        #endregion

        #region [Route Manager]
        public static bool GetIsRouteManagerExpandedSetting()
        {
            return Torroza.Assets.Properties.Settings.Default.IsRouteManagerExpanded;
        }
        #endregion

        #region [Address panel]
        public static double GetAddressStructureWidthSetting()
        {
            return Torroza.Assets.Properties.Settings.Default.AddressStructureWidth;
        }
        #endregion

        /// <summary>
        /// Each named key goes to a private setter that checks the value's runtime type, writes it
        /// and saves at once. A wrong type, or a key without a case, ends in
        /// ThrowWrongSettingException, which always throws ApplicationException, so nothing is
        /// stored.
        /// </summary>
        public void SetSetting(Types settingType, object value)
        {
            switch (settingType)
            {
                // A null value throws NullReferenceException in setters that call GetType
                // (language, installation, terminal, AES login and date, export date format and
                // decimal places). It throws ApplicationException in those that test with is or
                // as.
                case Types.DefaultLanguage:
                    SetLanguageValue(value);
                    break;
                case Types.InstallationOnSd:
                    SetInstallationValue(value);
                    break;
                case Types.Terminal:
                    SetTerminalValue(value);
                    break;
                case Types.NotifiedAboutTestVersion:
                    SetNotifiedAboutTestVersionValue(value);
                    break;

                case Types.AesServiceLogin:
                    SetAesServiceLogin(value);
                    break;
                case Types.AesServiceUpdateDate:
                    SetAesServiceUpdateDate(value);
                    break;

                case Types.AlarmStandingWaterMeters:
                    SetAlarmStandingWaterMetersSettingsValue(value);
                    break;

                case Types.ExportDateFormat:
                    SetExportDateFormatValue(value);
                    break;

                case Types.ExportVolumeDecimalPlaces:
                    SetExportVolumeDecimalPlacesValue(value);
                    break;

                case Types.InkasentMobile2LicenceKey:
                    SetInkasentMobile2LicenceSettingValue(value);
                    break;

                case Types.IsRouteManagerExpanded:
                    SetIsRouteManagerExpandedSettingValue(value);
                    break;

                case Types.AddressStructureWidth:
                    SetAddressStructureWidthSettingValue(value);
                    break;

                // These keys share one path: the settings indexer looks the property up by the
                // key's enum name. These Types member names must therefore match setting names
                // exactly, or the indexer throws SettingsPropertyNotFoundException.
                case Types.LicenceServerAddress:
                case Types.UpdaterAddress:
                case Types.Im4Licence:
                    // ThrowWrongSettingException always throws, so a non-string value never
                    // reaches the assignment below.
                    if (!(value is string)) ThrowWrongSettingException();
                    Torroza.Assets.Properties.Settings.Default[settingType.ToString()] = value;
                    Torroza.Assets.Properties.Settings.Default.Save();
                    break;

                default:
                    ThrowWrongSettingException();
                    break;
            }
        }

        /// <summary>
        /// Mirrors SetSetting key by key and returns the stored value boxed as object. A key
        /// without a case leaves the switch and reaches ThrowWrongSettingException, so the return
        /// null after it is never reached.
        /// </summary>
        public object GetSetting(Types settingType)
        {
            switch (settingType)
            {
                #region [Handled]
                case Types.DefaultLanguage:
                    return Torroza.Assets.Properties.Settings.Default.DefaultLanguage;

                case Types.Terminal:
                    return Torroza.Assets.Properties.Settings.Default.Terminal;

                case Types.InstallationOnSd:
                    return Torroza.Assets.Properties.Settings.Default.TerminalSetting_InstallationOnSd;

                case Types.NotifiedAboutTestVersion:
                    return Torroza.Assets.Properties.Settings.Default.NotifiedAboutTestVersion;

                case Types.AesServiceLogin:
                    return Torroza.Assets.Properties.Settings.Default.AesServiceLogin;


                // If reading the stored date throws, an empty string comes back instead of a
                // DateTime, so callers of this key can get either type.
                case Types.AesServiceUpdateDate:
                    try
                    {
                        return Torroza.Assets.Properties.Settings.Default.AesServiceUpdateDate;
                    }
                    catch (Exception)
                    {
                        return "";
                    }


                // Unlike GetAlarmsStandingWaterMetersSettings, there is no fallback here. Empty
                // text returns null, and unreadable or whitespace-only text lets the serializer's
                // exception through.
                case Types.AlarmStandingWaterMeters:
                    return Torroza.Assets.Settings.Models.AlarmsStandingWaterMetersSettings.Deserialize(Torroza.Assets.Properties.Settings.Default.AlarmStandingWaterMeters);

                case Types.ExportDateFormat:
                    return Torroza.Assets.Properties.Settings.Default.ExportDateFormat;

                case Types.ExportVolumeDecimalPlaces:
                    return Torroza.Assets.Properties.Settings.Default.ExportVolumeDecimalPlaces;

                case Types.InkasentMobile2LicenceKey:
                    return Torroza.Assets.Properties.Settings.Default.InkasentMobile2Licence;

                case Types.IsRouteManagerExpanded:
                    return Torroza.Assets.Properties.Settings.Default.IsRouteManagerExpanded;

                case Types.AddressStructureWidth:
                    return Torroza.Assets.Properties.Settings.Default.AddressStructureWidth;

                // Read by the enum name through the same indexer that SetSetting uses for these
                // keys.
                case Types.LicenceServerAddress:
                case Types.UpdaterAddress:
                case Types.Im4Licence:
                    return Torroza.Assets.Properties.Settings.Default[settingType.ToString()];
                    #endregion
            }

            ThrowWrongSettingException();
            return null;
        }

        #region [Grids]



        /// <summary>
        /// Returns a fresh copy of the panel's stored column list, so changing the returned list
        /// does not change the setting, and a null stored collection gives an empty list. An
        /// unlisted panel type throws ArgumentOutOfRangeException built from a message and an inner
        /// exception. Its ParamName is therefore null, unlike in the header and template methods.
        /// </summary>
        public System.Collections.Generic.List<string> GetColumnVisibilityForGridSettings(PanelType panelType)
        {
            StringCollection columns = null;
            switch (panelType)
            {

                case PanelType.WatermeterPanel:
                    columns = Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_WatermeterReads;
                    break;

                case PanelType.HeatmeterPanel:
                    columns = Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_HeatmeterReads;
                    break;

                case PanelType.HeatdivisorsPanel:
                    columns = Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_HeatdivisorReads;
                    break;

                case PanelType.GasmeterPanel:
                    columns = Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_GasmeterReads;
                    break;

                case PanelType.DiagnosticsPanel:
                    columns = Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_DiagnosticsReads;
                    break;

                case PanelType.AlarmsPanel:
                    columns = Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_AlarmReads;
                    break;

                case PanelType.WatermeterMonthlyReport:
                    columns = Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_WatermeterMonthlyReport;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("Unexpected panel type. Type must be Inkasent.Assets.Settings.PanelType type.", new ApplicationException());
            }

            if (columns != null)
            {
                string[] columnsArray = new string[columns.Count];
                columns.CopyTo(columnsArray, 0);
                return columnsArray.ToList();
            }
            return new List<string>();
        }

        /// <summary>
        /// Copies the titles into a new StringCollection before storing, so later changes to the
        /// caller's list are not seen, then saves at once. A null list throws
        /// NullReferenceException at ForEach. An unlisted panel throws after the copy but before
        /// anything is stored.
        /// </summary>
        public void SetColumnHeaderTitles(PanelType panelType, List<string> headers)
        {
            var columns = new StringCollection();
            headers.ForEach(h => columns.Add(h));

            switch (panelType)
            {
                case PanelType.WatermeterPanel:
                    Torroza.Assets.Properties.Settings.Default.ColumnsAliases_WatermeterReads = columns;
                    break;

                case PanelType.WatermeterMonthlyReport:
                    Torroza.Assets.Properties.Settings.Default.ColumnsAliases_WatermeterMonthlyReport = columns;
                    break;

                case PanelType.HeatmeterPanel:
                    Torroza.Assets.Properties.Settings.Default.ColumnsAliases_HeatmeterReads = columns;
                    break;

                case PanelType.HeatdivisorsPanel:
                    Torroza.Assets.Properties.Settings.Default.ColumnsAliases_HeatdivisorReads = columns;
                    break;

                case PanelType.GasmeterPanel:
                    Torroza.Assets.Properties.Settings.Default.ColumnsAliases_GasmeterReads = columns;
                    break;

                case PanelType.DiagnosticsPanel:
                    Torroza.Assets.Properties.Settings.Default.ColumnsAliases_DiagnosticsReads = columns;
                    break;

                case PanelType.AlarmsPanel:
                    Torroza.Assets.Properties.Settings.Default.ColumnsAliases_AlarmReads = columns;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("panelType", panelType, null);
            }
            Save();
        }

        /// <summary>
        /// Reads the titles that SetColumnHeaderTitles stored for the panel and returns them as a
        /// new list in stored order. A null stored collection gives an empty list.
        /// </summary>
        public System.Collections.Generic.List<string> GetColumnHeaderTitles(PanelType panelType)
        {
            StringCollection headers;
            switch (panelType)
            {

                case PanelType.WatermeterPanel:
                    headers = Torroza.Assets.Properties.Settings.Default.ColumnsAliases_WatermeterReads;
                    break;

                case PanelType.WatermeterMonthlyReport:
                    headers = Torroza.Assets.Properties.Settings.Default.ColumnsAliases_WatermeterMonthlyReport;
                    break;

                case PanelType.HeatmeterPanel:
                    headers = Torroza.Assets.Properties.Settings.Default.ColumnsAliases_HeatmeterReads;
                    break;

                case PanelType.HeatdivisorsPanel:
                    headers = Torroza.Assets.Properties.Settings.Default.ColumnsAliases_HeatdivisorReads;
                    break;

                case PanelType.GasmeterPanel:
                    headers = Torroza.Assets.Properties.Settings.Default.ColumnsAliases_GasmeterReads;
                    break;

                case PanelType.DiagnosticsPanel:
                    headers = Torroza.Assets.Properties.Settings.Default.ColumnsAliases_DiagnosticsReads;
                    break;

                case PanelType.AlarmsPanel:
                    headers = Torroza.Assets.Properties.Settings.Default.ColumnsAliases_AlarmReads;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("panelType", panelType, null);
            }

            if (headers != null)
            {
                string[] titlesArray = new string[headers.Count];
                headers.CopyTo(titlesArray, 0);
                return titlesArray.ToList();
            }
            return new List<string>();
        }

        /// <summary>
        /// Replaces the panel's stored list with a copy of the given names and saves at once. A
        /// null list is stored as an empty collection, so passing null clears the panel's stored
        /// names rather than leaving them as they were.
        /// </summary>
        public void SetColumnVisibilityForGridSettings(PanelType panelType, System.Collections.Generic.List<string> hiddenColumns)
        {
            var columns = new StringCollection();
            if (hiddenColumns != null)
                hiddenColumns.ForEach(elem => columns.Add(elem));

            switch (panelType)
            {
                case PanelType.WatermeterPanel:
                    Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_WatermeterReads = columns;
                    break;

                case PanelType.HeatmeterPanel:
                    Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_HeatmeterReads = columns;
                    break;

                case PanelType.HeatdivisorsPanel:
                    Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_HeatdivisorReads = columns;
                    break;

                case PanelType.GasmeterPanel:
                    Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_GasmeterReads = columns;
                    break;

                case PanelType.DiagnosticsPanel:
                    Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_DiagnosticsReads = columns;
                    break;

                case PanelType.AlarmsPanel:
                    Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_AlarmReads = columns;
                    break;

                case PanelType.WatermeterMonthlyReport:
                    Torroza.Assets.Properties.Settings.Default.ColumnsVisibility_WatermeterMonthlyReport = columns;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("Unexpected panel type. Type must be Inkasent.Assets.Settings.PanelType type.", new ApplicationException());
            }

            Torroza.Assets.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Writes every pending in-memory change, including those from the setters that do not save
        /// on their own.
        /// </summary>
        public void Save()
        {
            Torroza.Assets.Properties.Settings.Default.Save();
        }

        #endregion

        #region [Import Export]


        /// <summary>
        /// Returns the stored template text for the panel as it is, without parsing it.
        /// </summary>
        public string GetExportTemplate(PanelType panelType)
        {
            string template = null;
            Torroza.Assets.Properties.Settings settings = Torroza.Assets.Properties.Settings.Default;
            switch (panelType)
            {
                case PanelType.WatermeterPanel:
                    template = settings.WatermeterExportTemplate;
                    break;

                case PanelType.WatermeterMonthlyReport:
                    template = settings.WatermeterMonthlyExportTemplate;
                    break;

                case PanelType.HeatmeterPanel:
                    template = settings.HeatmeterExportTemplate;
                    break;

                case PanelType.HeatdivisorsPanel:
                    template = settings.HeatdivisorExportTemplate;
                    break;

                case PanelType.GasmeterPanel:
                    template = settings.GasmeterExportTemplate;
                    break;

                case PanelType.DiagnosticsPanel:
                    template = settings.DiagnosticsExportTemplate;
                    break;

                case PanelType.AlarmsPanel:
                    template = settings.AlarmsExportTemplate;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("panelType", panelType, null);
            }
            return template;
        }

        /// <summary>
        /// Stores the text unchecked under the panel's template setting and saves at once. An
        /// unlisted panel throws before any setting changes.
        /// </summary>
        public void SetExportTemplate(PanelType panelType, string xmlText)
        {
            Torroza.Assets.Properties.Settings settings = Torroza.Assets.Properties.Settings.Default;
            switch (panelType)
            {
                case PanelType.WatermeterPanel:
                    settings.WatermeterExportTemplate = xmlText;
                    break;

                case PanelType.WatermeterMonthlyReport:
                    settings.WatermeterMonthlyExportTemplate = xmlText;
                    break;

                case PanelType.HeatmeterPanel:
                    settings.HeatmeterExportTemplate = xmlText;
                    break;

                case PanelType.HeatdivisorsPanel:
                    settings.HeatdivisorExportTemplate = xmlText;
                    break;

                case PanelType.GasmeterPanel:
                    settings.GasmeterExportTemplate = xmlText;
                    break;

                case PanelType.DiagnosticsPanel:
                    settings.DiagnosticsExportTemplate = xmlText;
                    break;

                case PanelType.AlarmsPanel:
                    settings.AlarmsExportTemplate = xmlText;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("panelType", panelType, null);
            }

            Save();
        }
        #endregion

        #region [Private implementation]
        /// <summary>
        /// Always throws, so callers that call it in an else or default branch never go on to store
        /// a value. Because it is declared void, GetSetting still needs a return statement after
        /// it.
        /// </summary>
        protected void ThrowWrongSettingException()
        {
            throw new ApplicationException("Niewłaściwy typ ustawienia");
        }

        /// <summary>
        /// A DateTimeOffset is stored through its DateTime property, which keeps the clock time and
        /// drops the offset: 14:00 at +02:00 is stored as 14:00, not converted to 12:00 UTC. Other
        /// types, including a string holding a date, throw.
        /// </summary>
        private void SetAesServiceUpdateDate(object value)
        {
            Type valueType = value.GetType();
            if (valueType == typeof(DateTimeOffset))
            {
                Torroza.Assets.Properties.Settings.Default.AesServiceUpdateDate = ((DateTimeOffset)value).DateTime;
                Torroza.Assets.Properties.Settings.Default.Save();
            }
            else if (valueType == typeof(DateTime))
            {
                Torroza.Assets.Properties.Settings.Default.AesServiceUpdateDate = (DateTime)value;
                Torroza.Assets.Properties.Settings.Default.Save();
            }
            else
                ThrowWrongSettingException();
        }

        /// <summary>
        /// Accepts only a string. The value is stored through ToString, which for a string returns
        /// the same text.
        /// </summary>
        private void SetAesServiceLogin(object value)
        {
            Type valueType = value.GetType();

            if (valueType == typeof(string))
            {
                Torroza.Assets.Properties.Settings.Default.AesServiceLogin = value.ToString();
                Torroza.Assets.Properties.Settings.Default.Save();
            }
            else
                ThrowWrongSettingException();
        }

        /// <summary>
        /// The check is on the exact runtime type, so a boxed int with the same number as an enum
        /// member is rejected.
        /// </summary>
        private void SetTerminalValue(object value)
        {
            Type valueType = value.GetType();

            if (valueType == typeof(Torroza.Terminals.Types))
            {
                Torroza.Assets.Properties.Settings.Default.Terminal = (Torroza.Terminals.Types)value;
                Torroza.Assets.Properties.Settings.Default.Save();
            }
            else
                ThrowWrongSettingException();
        }

        private void SetInstallationValue(object value)
        {
            Type valueType = value.GetType();

            if (valueType == typeof(bool))
            {
                Torroza.Assets.Properties.Settings.Default.TerminalSetting_InstallationOnSd = (bool)value;
                Torroza.Assets.Properties.Settings.Default.Save();
            }
            else
                ThrowWrongSettingException();
        }

        /// <summary>
        /// Takes the options object and stores its XML text from Serialize.
        /// GetAlarmsStandingWaterMetersSettings and GetSetting read it back through Deserialize.
        /// </summary>
        private void SetAlarmStandingWaterMetersSettingsValue(object value)
        {
            var settings = value as Torroza.Assets.Settings.Models.AlarmsStandingWaterMetersSettings;
            if (settings != null)
            {
                Torroza.Assets.Properties.Settings.Default.AlarmStandingWaterMeters = settings.Serialize();
                Torroza.Assets.Properties.Settings.Default.Save();
            }
            else
                ThrowWrongSettingException();
        }

        private void SetExportDateFormatValue(object value)
        {
            Type valueType = value.GetType();

            if (valueType == typeof(string))
            {
                Torroza.Assets.Properties.Settings.Default.ExportDateFormat = (string)value;
                Torroza.Assets.Properties.Settings.Default.Save();
            }
            else
                ThrowWrongSettingException();
        }

        private void SetExportVolumeDecimalPlacesValue(object value)
        {
            Type valueType = value.GetType();

            // Only a boxed int passes: a long 2 or a string "2" is rejected, not converted.
            if (valueType == typeof(int))
            {
                Torroza.Assets.Properties.Settings.Default.ExportVolumeDecimalPlaces = (int)value;
                Torroza.Assets.Properties.Settings.Default.Save();
            }
            else
                ThrowWrongSettingException();
        }
        private void SetLanguageValue(object value)
        {
            Type valueType = value.GetType();

            if (valueType == typeof(string))
            {
                Torroza.Assets.Properties.Settings.Default.DefaultLanguage = value.ToString();
                Torroza.Assets.Properties.Settings.Default.Save();
            }
            else
                ThrowWrongSettingException();
        }
        /// <summary>
        /// The is test makes sure the unboxing through bool? below succeeds and never yields null.
        /// </summary>
        private void SetNotifiedAboutTestVersionValue(object value)
        {
            if (value is bool)
            {
                Torroza.Assets.Properties.Settings.Default.NotifiedAboutTestVersion = (bool)((bool?)value);
                Torroza.Assets.Properties.Settings.Default.Save();
            }
            else
                ThrowWrongSettingException();
        }
        /// <summary>
        /// An empty string passes the is test and is stored, while null fails it and throws.
        /// </summary>
        private void SetInkasentMobile2LicenceSettingValue(object value)
        {
            if (value is string)
            {
                Torroza.Assets.Properties.Settings.Default.InkasentMobile2Licence = value as string;
                Torroza.Assets.Properties.Settings.Default.Save();
            }
            else
                ThrowWrongSettingException();
        }

        private void SetIsRouteManagerExpandedSettingValue(object value)
        {
            if (value is bool)
            {
                Torroza.Assets.Properties.Settings.Default.IsRouteManagerExpanded = (bool)value;
                Torroza.Assets.Properties.Settings.Default.Save();
            }
            else
                ThrowWrongSettingException();
        }

        private void SetAddressStructureWidthSettingValue(object value)
        {
            // A boxed int such as 250 fails the is double test and throws, so it has to be passed
            // as 250.0.
            if (value is double)
            {
                Torroza.Assets.Properties.Settings.Default.AddressStructureWidth = (double)value;
                Torroza.Assets.Properties.Settings.Default.Save();
            }
            else
                ThrowWrongSettingException();
        }
        #endregion
    }
}
