namespace Draverio.Common.Programs.Converts.FBDs
{
    /// <summary>
    /// Fbd块类型
    /// </summary>
    public enum Enum_FbdBlock
    {
        /// <summary>
        /// (0) 空
        /// </summary>
        Empty,

        /// <summary>
        /// (1) 布线
        /// </summary>
        Routed,

        /// <summary>
        /// (2) 值
        /// </summary>
        Value,

        /// <summary>
        /// (3) 与
        /// </summary>
        And,

        /// <summary>
        /// (4) 并
        /// </summary>
        Branch,

        /// <summary>
        /// (5) 单元
        /// </summary>
        Unit,
    }

    /// <summary>
    /// Fbd块接口
    /// </summary>
    public interface IFbdBlock : Collection.IQList<IFbdBlock>
    {
        /// <summary>
        /// 类型
        /// </summary>
        Enum_FbdBlock E { get; }

        /// <summary>
        /// 如果1类:联动单元
        /// </summary>
        Programs.FBDs.IFbdUnit Unit { get; set; }

        /// <summary>
        /// 如果1类:梯形图联动单元
        /// </summary>
        Ladders.ILadUnit LadUnit { get; set; }

        /// <summary>
        /// x
        /// </summary>
        int X { get; }

        /// <summary>
        /// y
        /// </summary>
        int Y { get; }

        /// <summary>
        /// 宽度
        /// </summary>
        int Width { get; }

        /// <summary>
        /// 高度
        /// </summary>
        int Height { get; }

        /// <summary>
        /// 估算大小
        /// </summary>
        /// <param name="net">网络</param>
        void Measure(Programs.FBDs.IFbdNet net);

        /// <summary>
        /// 布局
        /// </summary>
        /// <param name="net">网络</param>
        void Arrange(Programs.FBDs.IFbdNet net);

        /// <summary>
        /// 迁移
        /// </summary>
        /// <param name="dx">横向迁移</param>
        /// <param name="dy">纵向迁移</param>
        void Move(int dx, int dy);

    }
}
