/*
 * Gives the localized changelog page as a relative path inside a ChangeLog folder: the Pl HTML
 * file when IsPlCulture is true and the En file otherwise.
 */
using Apt.Changelog;
using Torroza.Assets.Languages;

namespace Torroza.Controls.ChangeLog
{
    public class ChangeLogContent : LocalFileHtmlContent
    {
        public override string FilePath
        {
            get
            {
                if (LanguageManager.Current.IsPlCulture())
                {
                    return "./" + "ChangeLog" + @"/" + "HtmlContentPl.html";
                }
                else
                {
                    return "./" + "ChangeLog" + @"/" + "HtmlContentEn.html";
                }
               
            }
        }
    }
}
