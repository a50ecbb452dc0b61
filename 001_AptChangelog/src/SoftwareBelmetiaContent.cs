/*
 * Downloads changelog HTML over HTTP from a subclass-named folder and caches the first result for
 * later GetContent calls; exceptions become an HTML error page that is cached too.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Apt.Changelog
{
	public abstract class SoftwareBelmetiaContent : IHtmlContent
	{
		private string _content;

		public abstract string WebFolderName { get; }

		public virtual string ContentFileName
		{
			get
			{
				return "ChangelogContent.html";
			}
		}

		public string GetContent()
		{
			// Empty text from a non-OK status is non-null, so it is cached and not retried.
			return _content ?? (_content = LoadContent());
		}

		public string LoadContent()
		{
			var html = string.Empty;

			try
			{
				var request = (HttpWebRequest)WebRequest.Create("http://updates.example/" + WebFolderName + "/" + ContentFileName);
				var response = (HttpWebResponse)request.GetResponse();
				if (response.StatusCode == HttpStatusCode.OK)
				{
					var stream = response.GetResponseStream();
					StreamReader readStream = null;
					// Without a declared charset the reader falls back to UTF-8 with
					// byte-order-mark detection.
					if (response.CharacterSet == null)
						readStream = new StreamReader(stream);
					else
						readStream = new StreamReader(stream, Encoding.GetEncoding(response.CharacterSet));
					html = readStream.ReadToEnd();

					response.Close();
					readStream.Close();
				}
			}
			catch (Exception ex)
			{
				html = "<html><head><meta charset = \"UTF-8\"><body><p>" + ex.Message + "</p><body><html>";
			}

			return html;
		}
	}
}
