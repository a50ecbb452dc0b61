/*
 * Loads a panel's export template from the application settings by deserializing its stored XML
 * text.
 */
using Torroza.Assets.Settings;

namespace Torroza.Files.Export.Exports.TemplateBased.Settings.Import
{
    internal class DefaultTemplateImportStrategy : TemplateImportStrategyBase, ITemplateImportStrategy
    {
        public DefaultTemplateImportStrategy(PanelType panelType)
            : base(panelType)
        { }

        public bool TryImportTemplate(out ExportTemplateSettings settings)
        {
            var settingsText = SettingsManager.Current.GetExportTemplate(_panelType);
            var serializer = new XmlTextSerializer();

            settings = serializer.Deserialize<ExportTemplateSettings>(settingsText);
            // Deserialize returns null on any failure, including missing stored text, so failure
            // shows up as false rather than as an exception.
            return settings != null;
        }
    }
}
