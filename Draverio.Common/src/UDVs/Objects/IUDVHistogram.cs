using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV histogram
    /// 
    /// UDV 直方图
    /// </summary>
    public interface IUDVHistogram : IUDVObject,
        IQList<IUDVHistogramItem>
    {
        /// <summary>
        /// Text layout options displayed of the name of items
        /// 
        /// 项目的名称显示的文本布局选项
        /// </summary>
        IUDVTextItem NameTextTemplate { get; set; }

        /// <summary>
        /// The ruler options
        /// 
        /// 标尺选项
        /// </summary>
        IUDVTextItem RulerTextTemplate { get; set; }

        /// <summary>
        /// The width of single item
        /// 
        /// 单个项目的宽度
        /// </summary>
        double ItemWidth { get; set; }

        /// <summary>
        /// Clear all items
        /// 
        /// 清空所有项目
        /// </summary>
        new void Clear();

        /// <summary>
        /// Add a new item
        /// 
        /// 加入一个新项目
        /// </summary>
        /// <param name="item">The new item, 新项目</param>
        new void Add(IUDVHistogramItem item);

        /// <summary>
        /// Remove an item
        /// 
        /// 删除一个项目
        /// </summary>
        /// <param name="item">The item will be deleted, 被删除的项目</param>
        new void Remove(IUDVHistogramItem item);

        /// <summary>
        /// The event raise at rendering
        /// 
        /// 绘制时引发的内同
        /// </summary>
        event System.EventHandler Render;
    }
}
