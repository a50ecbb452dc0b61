/*
 * Looks up localized strings in ApplicationStrings.ResourceManager for one shared culture stored
 * in ApplicationStrings.Culture. The first read of Current creates the shared instance and sets
 * that culture from the DefaultLanguage setting, or to pl-PL when no setting is stored. Setting
 * UiCulture raises PropertyChangedStatic, and the enum overloads build resource keys before
 * passing them to GetString.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Markup;
using Torroza.Assets.Settings;
using Torroza.Terminals;
using AT.Models.Events;

namespace Torroza.Assets.Languages
{
    public class LanguageManager
    {
        #region Static fields

        private static LanguageManager _current;

        public static LanguageManager Current
        {
            get
            {        
                // The culture is set only here, on first access. Later reads return the same
                // instance without loading the setting again.
                if (_current == null)
                {
                    _current = new LanguageManager();

                    var valueSetting = SettingsManager.LoadSetting(Settings.Types.DefaultLanguage);
                    UiCulture = valueSetting == null ? new CultureInfo("pl-PL") : new CultureInfo(valueSetting.ToString());                    
                }
                return _current;
            }
        }

        public static event EventHandler<PropertyChangedEventArgs> PropertyChangedStatic;

        public static CultureInfo UiCulture
        {
            get
            {
                // Until a culture is assigned, the thread's UI culture is stored, so later reads
                // and the setter's comparison always see a non-null value.
                if (ApplicationStrings.Culture == null) ApplicationStrings.Culture = Thread.CurrentThread.CurrentUICulture;
                return ApplicationStrings.Culture;
            }
            set
            {
                if (value == null) return;
                // Cultures are compared by name, so assigning an equal culture raises no event.
                if (UiCulture.Name == value.Name) return;

                ApplicationStrings.Culture = value;

                // The sender is null because the event is static.
                PropertyChangedStatic?.Invoke(null, new PropertyChangedEventArgs("UiCulture"));
            }
        }

        #endregion Static fields


        #region Properties
        public XmlLanguage Language => XmlLanguage.GetLanguage(UiCulture.Name);

        public string this[string key] => Current.GetString(key);

        #endregion Properties


        #region Static methods

        public static string String(string resourceKey)
        {
            return Current.GetString(resourceKey);
        }

        #endregion Static methods


        #region Methods

        public string GetString(TerminalExceptionTypes atEvent, bool throwIfNotExists = false)
        {
            return GetString(string.Format("Exception_{0}", atEvent), throwIfNotExists);
        }

        public string GetString(CommunicationErrorTypes atEvent, bool throwIfNotExists = false)
        {
            return GetString(string.Format("Exception_{0}", atEvent), throwIfNotExists);
        }

        public string GetString(AT.Models.Events.Types atEvent, bool throwIfNotExists = false)
        {
            // Alarm keys use the numeric value, so an enum value of 3 looks up Alarm_3. The
            // exception overloads above use the enum name instead.
            return GetString(string.Format("Alarm_{0}", (int)atEvent), throwIfNotExists);
        }

        public bool IsPlCulture()
        {
            var culturePl = LanguageTypeToIetfStaticConverter.ConvertBack(Types.Pl);
            return string.Equals(UiCulture.Name, culturePl, StringComparison.Ordinal);
        }


        /// <summary>
        /// A null lookup becomes an exception, so the catch handles missing keys and lookup
        /// failures the same way. It rethrows only when throwIfNotExists is true; otherwise it
        /// returns the key, so "Foo" gives "Foo".
        /// </summary>
        public string GetString(string resourceKey, bool throwIfNotExists = false)
        {
            try
            {
                var result = ApplicationStrings.ResourceManager.GetString(resourceKey, UiCulture);
                if (result == null) throw new ApplicationException("Brak zasobu o wybranym kluczu \"" + resourceKey + "\"");
                return result;
            }
            catch (Exception)
            {
                if (throwIfNotExists) throw new ApplicationException("Brak zasobu o wybranym kluczu \"" + resourceKey + "\"");
                return resourceKey;
            }
        }

        #endregion Methods
    }
}
