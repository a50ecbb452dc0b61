/*
 * Common base that keeps the panel type an import strategy reads its template for.
 */
using Torroza.Assets.Settings;

namespace Torroza.Files.Export.Exports.TemplateBased.Settings.Import
{
    internal abstract class TemplateImportStrategyBase
    {
        protected readonly PanelType _panelType;

        protected TemplateImportStrategyBase(PanelType panelType)
        {
            _panelType = panelType;
        }
    }
}
