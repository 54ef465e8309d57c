using System.Windows;
using System.Windows.Controls;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// 隔离线
    /// </summary>
    public class MMDSeperator
        : MMDInline
    {
        /// <summary>
        /// 构造隔离线节点
        /// </summary>
        /// <param name="_parent"></param>
        public MMDSeperator( MMDInline _parent )
            : base( _parent )
        {
        }
    }

}
