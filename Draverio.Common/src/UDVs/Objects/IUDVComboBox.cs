using System.Windows.Media;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV combo box
    /// 
    /// UDV 组合框
    /// </summary>
    public interface IUDVComboBox : IUDVSelector,
        IQObserveList<IUDVSelectorItem>
    {
        /// <summary>
        /// The layout setting for inner texts
        /// 
        /// 用于内部文本的布局设置
        /// </summary>
        IUDVText TextLayout { get; set; }

        /// <summary>
        /// The item template for content
        /// 
        /// 用于内容的项模板
        /// </summary>
        IUDVTextItem TextTemplate { get; set; }

        /// <summary>
        /// Border thickness
        /// 
        /// 边框厚度
        /// </summary>
        int BorderThickness { get; set; }

        /// <summary>
        /// Mouse over background color
        /// 
        /// 鼠标移上时的背景色
        /// </summary>
        Brush MouseOverBackground { get; set; }

        /// <summary>
        /// Mouse down background color
        /// 
        /// 鼠标按下时的背景色
        /// </summary>
        Brush MouseDownBackground { get; set; }
    }
}
