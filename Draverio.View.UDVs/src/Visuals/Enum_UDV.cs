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
}
