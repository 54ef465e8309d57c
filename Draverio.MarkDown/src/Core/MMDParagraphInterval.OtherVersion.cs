using System.Media;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// 段隔
    /// </summary>
    public class MMDParagraphInterval
        : MMDInline
    {
        /// <summary>
        /// 构造段隔节点
        /// </summary>
        /// <param name="_parent"></param>
        public MMDParagraphInterval( MMDInline _parent )
            : base( _parent )
        {
        }
    }
}
