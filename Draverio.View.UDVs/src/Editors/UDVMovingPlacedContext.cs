using System.Windows;
using Draverio.Common.UDVs.Editors;
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Editors
{
    /// <summary>
    /// 移动放置规则 的 上下文
    /// </summary>
    public struct UDVMovingPlacedContext
    {
        /// <summary>
        /// A struct's implicit parameterless constructor leaves this at 0, not -1, so build
        /// instances through the constructors or Default.
        /// </summary>
        private int insertflags;
        private Rect insertrect;
        private Enum_UDVMovingPlacedMisleading misleading;
        /// <summary>
        /// 创建 移动放睇规则上下文
        /// </summary>
        /// <param name="_misleading">忽略情况</param>
        public UDVMovingPlacedContext(
            Enum_UDVMovingPlacedMisleading _misleading)
        {
            // -1 marks that no insert page is given; the rectangle is left as new Rect(), which is
            // 0,0,0,0 rather than Rect.Empty.
            this.insertflags = -1;
            this.insertrect = new Rect();
            this.misleading = _misleading;
        }
        /// <summary>
        /// 创建 移动放睇规则上下文
        /// </summary>
        /// <param name="_insertflags">插入页编号</param>
        /// <param name="_insertrect">插入页 位置与大小</param>
        public UDVMovingPlacedContext(
            int _insertflags,
            Rect _insertrect)
        {
            this.insertflags = _insertflags;
            this.insertrect = _insertrect;
            // Falls back to the enum's zero value, the same as Default.
            this.misleading = default(Enum_UDVMovingPlacedMisleading);
        }
        /// <summary>
        /// 创建 移动放睇规则上下文
        /// </summary>
        /// <param name="_insertflags">插入页编号</param>
        /// <param name="_insertrect">插入页 位置与大小</param>
        /// <param name="_misleading">忽略情况</param>
        public UDVMovingPlacedContext(
            int _insertflags,
            Rect _insertrect,
            Enum_UDVMovingPlacedMisleading _misleading)
        {
            this.insertflags = _insertflags;
            this.insertrect = _insertrect;
            this.misleading = _misleading;
        }

        /// <summary>
        /// 插入页编号
        /// </summary>
        public int InsertFlags
        {
            get { return this.insertflags; }
        }
        /// <summary>
        /// 插入页 位置与大小
        /// </summary>
        public Rect InsertRect
        {
            get { return this.insertrect; }
        }
        /// <summary>
        /// 忽略情况
        /// </summary>
        public Enum_UDVMovingPlacedMisleading Misleading
        {
            get { return this.misleading; }
        }

        /// <summary>
        /// 默认的 移动放置规则上下文
        /// </summary>
        public static readonly UDVMovingPlacedContext Default =
            new UDVMovingPlacedContext(default(Enum_UDVMovingPlacedMisleading));
    }
}
