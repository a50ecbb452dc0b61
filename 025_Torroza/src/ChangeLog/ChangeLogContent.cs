using Apt.Changelog;

namespace Torroza.ChangeLog
{
    /// <summary>
    /// Klasa tworzy model danych potrzebnych do wyświetlenia historii zmian danej wersji programu.
    /// </summary>
    public class ChangeLogContent : LocalFileHtmlContent
    {
        /// <summary>
        /// Ścieżka do pliku z zawartość historii zmian
        /// </summary>
        public override string FilePath
        {
            get
            {
                // The path is relative, so it resolves against the process working directory, not
                // against this assembly's location.
                return "Files/HtmlContent.html";
            }
        }
    }
}
