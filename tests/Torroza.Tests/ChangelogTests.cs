using System.IO;
using Apt.Changelog;
using Xunit;

namespace Torroza.Tests
{
    public class ChangelogTests
    {
        static readonly string ExistingFile = Path.Combine(Path.GetTempPath(), "torroza-changelog-test.html");

        class ExistingContent : LocalFileHtmlContent
        {
            public override string FilePath => ExistingFile;
        }

        class MissingContent : LocalFileHtmlContent
        {
            public override string FilePath => Path.Combine(Path.GetTempPath(), "no-such-dir", "changelog.html");
        }

        [Fact]
        public void LocalFileContentIsTheFileText()
        {
            File.WriteAllText(ExistingFile, "<html><body>1.8.8: fixes</body></html>");
            IHtmlContent content = new ExistingContent();
            Assert.Equal("<html><body>1.8.8: fixes</body></html>", content.GetContent());
        }

        [Fact]
        public void UnreadableFileGivesAnHtmlPageWithTheError()
        {
            var content = new MissingContent();
            Assert.StartsWith("<html>", content.HtmlContent);
            Assert.Contains("no-such-dir", content.HtmlContent);
        }
    }
}
