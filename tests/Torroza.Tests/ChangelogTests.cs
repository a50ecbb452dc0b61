/*
 * Checks that the change history shows the HTML page for the current UI culture, and that a
 * missing page turns into an HTML page naming the file it lacks. Each test reads inside a
 * temporary working directory that holds only the pages it asks for, then restores the directory
 * and culture.
 */
using System;
using System.Globalization;
using System.IO;
using Apt.Changelog;
using Torroza.Assets.Languages;
using Torroza.Controls.ChangeLog;
using Xunit;

namespace Torroza.Tests
{
    // The change history reads ./ChangeLog/HtmlContent{Pl,En}.html of the working directory: the tests
    // change it and the culture, so they run in the collection that runs alone.
    [Collection("Settings")]
    public class ChangelogTests
    {
        public ChangelogTests() { TestProgram.Start(); }

        /// <summary>
        /// Writes each named page as a small HTML file; for example, "Pl" gives
        /// ChangeLog/HtmlContentPl.html holding &lt;html&gt;Pl&lt;/html&gt;. It then runs read with
        /// that folder as the working directory. In finally it restores the old directory and
        /// culture before deleting the folder, so a failing read leaves no state behind.
        /// </summary>
        static string InFolderWithPages(Func<string> read, params string[] pages)
        {
            var dir = Path.Combine(Path.GetTempPath(), "torroza-changelog-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "ChangeLog"));
            foreach (var page in pages)
                File.WriteAllText(Path.Combine(dir, "ChangeLog", "HtmlContent" + page + ".html"), "<html>" + page + "</html>");
            var previous = Environment.CurrentDirectory;
            var culture = LanguageManager.UiCulture;
            try
            {
                Environment.CurrentDirectory = dir;
                return read();
            }
            finally
            {
                Environment.CurrentDirectory = previous;
                LanguageManager.UiCulture = culture;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ChangeLogShowsThePageOfTheUiCulture()
        {
            Assert.Equal("<html>Pl</html> <html>En</html>", InFolderWithPages(() =>
            {
                LanguageManager.UiCulture = new CultureInfo("pl-PL");
                // This object is built under pl-PL but read after the switch to en-GB. The
                // expected Pl text means the page is chosen when the object is built, not when it
                // is read.
                IHtmlContent polish = new ChangeLogContent();
                LanguageManager.UiCulture = new CultureInfo("en-GB");
                return polish.GetContent() + " " + new ChangeLogContent().HtmlContent;
            }, "Pl", "En"));
        }

        [Fact]
        public void MissingPageGivesAnHtmlPageWithTheError()
        {
            var content = InFolderWithPages(() =>
            {
                LanguageManager.UiCulture = new CultureInfo("en-GB");
                return new ChangeLogContent().HtmlContent;
            }, "Pl");
            // Only the Polish page exists, so reading the English one fails and the content is an
            // HTML page naming that file.
            Assert.StartsWith("<html>", content);
            Assert.Contains("HtmlContentEn.html", content);
        }
    }
}
