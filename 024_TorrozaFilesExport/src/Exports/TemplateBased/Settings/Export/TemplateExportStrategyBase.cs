/*
 * Common base that keeps the panel type an export strategy stores its template under.
 */
using Torroza.Assets.Settings;

namespace Torroza.Files.Export.Exports.TemplateBased.Settings.Export
{
    public abstract class TemplateExportStrategyBase
    {
        protected readonly PanelType _panelType;

        protected TemplateExportStrategyBase(PanelType panelType)
        {
            _panelType = panelType;
        }
    }
}
