namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV content control
    /// 
    /// UDV 内容控件
    /// </summary>
    public interface IUDVContentControl : IUDVObject
    {
        /// <summary>
        /// Combined
        /// 
        /// 是否组合操作
        /// </summary>
        bool Combined { get; set; }

        /// <summary>
        /// Content
        /// 
        /// 内容
        /// </summary>
        IUDVObject Content { get; set; }

        /// <summary>
        /// Border thickness
        /// 
        /// 边框厚度
        /// </summary>
        int BorderThickness { get; set; }

        /// <summary>
        /// Corner radius, used to control the shape of border
        /// 
        /// 圆角厚度，可以用来控制边框突起的圆角部分的形状
        /// </summary>
        int CornerRadius { get; set; }

        /// <summary>
        /// Can user scroll the view
        /// 
        /// 可否滚动画面
        /// </summary>
        bool CanScroll { get; set; }
    }
}
