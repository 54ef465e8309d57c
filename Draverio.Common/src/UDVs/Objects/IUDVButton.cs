using System.Windows.Media;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV button
    /// 
    /// UDV 按钮
    /// </summary>
    public interface IUDVButton : IUDVContentControl
    {
        /// <summary>
        /// Action
        /// 
        /// 操作
        /// </summary>
        IUDVAction Action { get; set; }

        /// <summary>
        /// Mouse over background color
        /// 
        /// 内容区的鼠标移上时的背景色
        /// </summary>
        Brush MouseOverBackground { get; set; }

        /// <summary>
        /// Mouse down background color
        /// 
        /// 内容区的鼠标按下时的背景色
        /// </summary>
        Brush MouseDownBackground { get; set; }

        /// <summary>
        /// Shadow depth
        /// 
        /// 阴影深度
        /// </summary>
        int ZHeight { get; set; }
    }
}
