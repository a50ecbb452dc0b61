/*
 * Lets the user pick an application language and stores it as the default-language setting. On
 * construction the window loads the saved setting, falls back to "pl-PL" when none exists, maps it
 * to a language type and checks the matching choice. On OK the first checked choice is mapped back
 * to a language code and saved through SettingsManager, and the dialog closes with a true result.
 * Cancel closes with false and saves nothing.
 */
using System;
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.WindowBase;
using LanguageTypes = Torroza.Assets.Languages.Types;
using SettingTypes = Torroza.Assets.Settings.Types;

namespace Torroza.Controls.LanguagePanel
{
    public partial class LanguageSelectionWindow : WindowBase.WindowBase
    {
        public LanguageSelectionWindow()
        {
            // Must run before SetSelectedLanguage, which sets IsChecked on the named controls that
            // this call creates.
            InitializeComponent();

            Title = LanguageManager.Current.GetString("SelectLanguage", false);
            SetSelectedLanguage();
        }

        private void SetSelectedLanguage()
        {
            string language = "pl-PL";
            // A missing setting comes back as null and leaves the "pl-PL" fallback in place; any
            // non-null value is used through its ToString form.
            var setting = SettingsManager.LoadSetting(SettingTypes.DefaultLanguage);
            if (setting != null)
            {
                language = setting.ToString();
            }

            // Every language type the converter can return needs a case here; an unlisted one
            // reaches default and throws, so the window cannot be constructed.
            switch (LanguageTypeToIetfStaticConverter.Convert(language))
            {
                case LanguageTypes.Pl:
                    Pl.IsChecked = true;
                    break;
                case LanguageTypes.En:
                    En.IsChecked = true;
                    break;
                case LanguageTypes.Ru:
                    Ru.IsChecked = true;
                    break;
                case LanguageTypes.De:
                    De.IsChecked = true;
                    break;
                case LanguageTypes.Cs:
                    Cs.IsChecked = true;
                    break;
                case LanguageTypes.Es:
                    Es.IsChecked = true;
                    break;
                case LanguageTypes.No:
                    No.IsChecked = true;
                    break;
                case LanguageTypes.It:
                    It.IsChecked = true;
                    break;
                case LanguageTypes.Se:
                    Se.IsChecked = true;
                    break;
                default:
                    throw new ApplicationException("Nie obsłużono języka w oknie");
            }
        }

        /// <summary>
        /// Checks the choices in a fixed order and returns the code of the first one checked, so if
        /// several were checked at once the earlier one in this chain wins. With nothing checked,
        /// the Pl code set up front is returned. A null IsChecked counts as unchecked.
        /// </summary>
        private string GetSelectedLanguage()
        {
            var ret = LanguageTypeToIetfStaticConverter.ConvertBack(LanguageTypes.Pl);

            if (Pl.IsChecked != null && Pl.IsChecked.Value)
            {
                ret = LanguageTypeToIetfStaticConverter.ConvertBack(LanguageTypes.Pl);
            }
            else if (En.IsChecked != null && En.IsChecked.Value)
            {
                ret = LanguageTypeToIetfStaticConverter.ConvertBack(LanguageTypes.En);
            }
            else if (Es.IsChecked != null && Es.IsChecked.Value)
            {
                ret = LanguageTypeToIetfStaticConverter.ConvertBack(LanguageTypes.Es);
            }
            else if (Ru.IsChecked != null && Ru.IsChecked.Value)
            {
                ret = LanguageTypeToIetfStaticConverter.ConvertBack(LanguageTypes.Ru);
            }
            else if (De.IsChecked != null && De.IsChecked.Value)
            {
                ret = LanguageTypeToIetfStaticConverter.ConvertBack(LanguageTypes.De);
            }
            else if (Cs.IsChecked != null && Cs.IsChecked.Value)
            {
                ret = LanguageTypeToIetfStaticConverter.ConvertBack(LanguageTypes.Cs);
            }
            else if (No.IsChecked != null && No.IsChecked.Value)
            {
                ret = LanguageTypeToIetfStaticConverter.ConvertBack(LanguageTypes.No);
            }
            else if (It.IsChecked != null && It.IsChecked.Value)
            {
                ret = LanguageTypeToIetfStaticConverter.ConvertBack(LanguageTypes.It);
            }
            else if (Se.IsChecked != null && Se.IsChecked.Value)
            {
                ret = LanguageTypeToIetfStaticConverter.ConvertBack(LanguageTypes.Se);
            }

            return ret;
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult requires the window to have been shown with ShowDialog; the
            // caller reads false as cancelled.
            this.DialogResult = false;
            Close();
        }

        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            var lang = GetSelectedLanguage();
            // Saved before the dialog result is set, so by the time the caller sees true the new
            // language is already stored.
            SettingsManager.SaveSetting(SettingTypes.DefaultLanguage, lang);

            this.DialogResult = true;
            Close();
        }
    }
}
