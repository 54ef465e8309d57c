namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// 对象编辑模式
    /// </summary>
    public enum Enum_UDVJogMode
    {
        /// <summary>
        /// 轴状态编辑
        /// </summary>
        Joint,

        /// <summary>
        /// 位置状态编辑
        /// </summary>
        Position,        
    }

    /// <summary>
    /// 轴示教位置
    /// </summary>
    public enum Enum_UDVJogPosition
    {
        /// <summary>
        /// X
        /// </summary>
        X,

        /// <summary>
        /// Y
        /// </summary>
        Y,

        /// <summary>
        /// Z
        /// </summary>
        Z,

        /// <summary>
        /// A
        /// </summary>
        A,

        /// <summary>
        /// B
        /// </summary>
        B,

        /// <summary>
        /// C
        /// </summary>
        C,
    }
}
