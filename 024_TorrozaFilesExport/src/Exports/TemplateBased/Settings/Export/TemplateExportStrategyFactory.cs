/*
 * Creates the template export strategy for a strategy kind and panel type.
 */
using System;
using Torroza.Assets.Settings;

namespace Torroza.Files.Export.Exports.TemplateBased.Settings.Export
{
    public static class TemplateExportStrategyFactory
    {
        public static ITemplateExportStrategy GetStrategy(ExportPatternStrategy strategy, PanelType panelType)
        {
            switch (strategy)
            {
                case ExportPatternStrategy.Default:
                    return new DefaultTemplateTemplateExportStrategy(panelType);
            }

            // A value outside the enum, such as an int cast to it, throws with the offending value
            // attached.
            throw new ArgumentOutOfRangeException(nameof(strategy), strategy, null);
        }
    }
}
