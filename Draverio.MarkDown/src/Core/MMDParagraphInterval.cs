/*
 * An inline node that adds no members of its own to MMDInline.
 */
namespace Draverio.MarkDown.Core
{
    public class MMDParagraphInterval : MMDInline
    {
        public MMDParagraphInterval(MMDInline _parent) : base(_parent)
        {
        }
    }
}
