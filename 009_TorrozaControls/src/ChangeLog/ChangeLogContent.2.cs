/*
 * Points the base changelog content type at a fixed relative path to its HTML file.
 */
using Apt.Changelog;

namespace Torroza.Controls.ChangeLog
{
    public class ChangeLogContent : LocalFileHtmlContent
    {
        public override string FilePath
        {
            get { return "./ChangeLog/HtmlContent.html"; }
        }
    }

}
