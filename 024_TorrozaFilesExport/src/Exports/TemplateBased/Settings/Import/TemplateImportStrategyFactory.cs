/*
 * Creates the template import strategy for a strategy kind and panel type.
 */
using System;
using Torroza.Assets.Settings;

namespace Torroza.Files.Export.Exports.TemplateBased.Settings.Import
{
    public static class TemplateImportStrategyFactory
    {
        public static ITemplateImportStrategy GetStrategy(TemplateImportStrategy strategy, PanelType panelType)
        {
            switch (strategy)
            {
                case TemplateImportStrategy.Default:
                    return new DefaultTemplateImportStrategy(panelType);
            }

            // Values outside the enum throw and carry the offending value.
            throw new ArgumentOutOfRangeException(nameof(strategy), strategy, null);
        }
    }
}
