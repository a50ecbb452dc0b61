/*
 * Saves a panel's export template settings. It serializes them to XML text and stores the text in
 * the application settings under that panel type.
 */
using Torroza.Assets.Settings;

namespace Torroza.Files.Export.Exports.TemplateBased.Settings.Export
{
    public class DefaultTemplateTemplateExportStrategy : TemplateExportStrategyBase, ITemplateExportStrategy
    {
        public DefaultTemplateTemplateExportStrategy(PanelType panelType)
            : base(panelType)
        { }

        public void Export(ExportTemplateSettings settings)
        {
            var serializer = new XmlTextSerializer();
            // XmlTextSerializer returns null when serialization fails, and that null is what gets
            // stored.
            var settingsText = serializer.Serialize(settings);
            
            SettingsManager.Current.SetExportTemplate(_panelType, settingsText);
        }
    }
}
