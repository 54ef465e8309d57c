/*
 * Third-party hook that can claim input lines as objects, extend them, and rewrite words.
 */
namespace Draverio.MarkDown.Core
{
	public interface MMDTP
	{
		MMDTPObject CreateObject(MMDInline parent,string text,string rawtext);

		MMDTPObject ContinueObject(MMDTPObject obj,string text,string rawtext);

		int ReplaceWords(ref string text);
	}
}
