/*
 * Loads a subclass-chosen HTML file once at construction; read failures yield a page with the
 * error message.
 */
using System;
using System.IO;
using System.Text;

namespace Apt.Changelog
{
	public abstract class LocalFileHtmlContent : IHtmlContent
	{
		string IHtmlContent.GetContent()
		{
			return this.HtmlContent;
		}

		public abstract string FilePath { get; }

		public string HtmlContent { get; }

		public LocalFileHtmlContent()
		{
			try
			{
				// Runs before subclass constructors, so FilePath must not need their fields.
				this.HtmlContent = File.ReadAllText(this.FilePath, Encoding.UTF8);
			}
			catch (Exception ex)
			{
				this.HtmlContent = "<html><head><meta charset = \"UTF-8\"><body><p>" + ex.Message + "</p><body><html>";
			}
		}
	}
}
