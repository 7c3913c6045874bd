/*
 * Shares a URL along with a title and a description.
 */
namespace QUAVENOR.Framework;

public interface IShareUrl
{
	void ShareUrl(string title, string desc, string url);
}
