namespace Draverio.Core.Programs.Converts.Logics
{
    /// <summary>
    /// Fbd 中使用的逻辑分配的枚举，包含了左右。
    /// </summary>
    public enum Enum_LogicTaskFbd : int
    {
        /// <summary>
        /// 位于块左侧的逻辑。
        /// </summary>
        Left = 1 << 0,
        /// <summary>
        /// 位于块右侧的逻辑。
        /// </summary>
        Right = 1 << 1,
        /// <summary>
        /// 位于块上侧的逻辑。
        /// </summary>
        Up = 1 << 2,
        /// <summary>
        /// 位于块下侧的逻辑。
        /// </summary>
        Down = 1 << 3,
        /// <summary>
        /// 块的输出端：不属于四个方向，向四个方向探出线。
        /// </summary>
        LeftHand = 1 << 4,
    }

    /// <summary>
    /// Lad 中使用的逻辑分配的枚举，包含了左右。
    /// </summary>
    public enum Enum_LogicTaskLad : int
    {
        /// <summary>
        /// 位于块左侧的逻辑。
        /// </summary>
        Left = 1 << 0,
        /// <summary>
        /// 位于块右侧的逻辑。
        /// </summary>
        Right = 1 << 1,
        /// <summary>
        /// 位于块上侧的逻辑。
        /// </summary>
        Up = 1 << 2,
        /// <summary>
        /// 位于块下侧的逻辑。
        /// </summary>
        Down = 1 << 3,
    }
}
