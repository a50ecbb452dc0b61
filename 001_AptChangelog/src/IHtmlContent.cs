/*
 * Contract for any source that supplies HTML text on request.
 */
namespace Apt.Changelog
{
	public interface IHtmlContent
	{
		string GetContent();
	}
}
