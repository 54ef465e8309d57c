namespace Draverio.View.CAD.Editing.Steps
{
    /// <summary>
    /// Inputs of the path array step.
    /// </summary>
    public enum Enum_PathArmyStepMode
    {
        /// <summary>
        /// 路径。
        /// </summary>
        SelectPath,
        /// <summary>
        /// 阵列基准点。
        /// </summary>
        BasePoint,
        /// <summary>
        /// 路径向量起点。
        /// </summary>
        VectorStart,
        /// <summary>
        /// 路径向量终点。
        /// </summary>
        VectorEnd,
        /// <summary>
        /// 个数。
        /// </summary>
        ItemsNumber,
        /// <summary>
        /// Spacing between items along the path.
        /// </summary>
        ItemsSpan,
        /// <summary>
        /// 距离。
        /// </summary>
        Distance
    }
}
