/*
 * Lets XAML ask for a localized string: the extension keeps a dotted key and, when the markup is
 * evaluated, looks up the key's last segment through LanguageManager.Current.
 */
using System;
using System.Windows.Markup;
using Torroza.Assets.Languages;

[assembly: XmlnsDefinition("http://schemes.torroza.ru/assets/", "Torroza.Assets")]
namespace Torroza.Assets
{
    /// <summary>{assets:Language Group.Key}: the text of Key in the current language.</summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class LanguageExtension : MarkupExtension
    {
        public LanguageExtension() { }

        public LanguageExtension(string key) { Key = key; }

        public string Key { get; set; }

        /// <summary>
        /// Group.Key gives Key; without a dot LastIndexOf returns -1, so the whole key is used.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
            => LanguageManager.Current.GetString(Key?.Substring(Key.LastIndexOf('.') + 1));
    }
}
