namespace Draverio.Translators.CoDeSys
{
    /// <summary>
    /// 定义V3梯形图转换类型。
    /// </summary>
    public enum Enum_V3LdConversion
    {
        /// <summary>
        /// 没有指定
        /// </summary>
        None = 0,
        /// <summary>
        /// 变量反转
        /// </summary>
        Inv = 1,
        /// <summary>
        /// 变量置位
        /// </summary>
        Set = 2,
        /// <summary>
        /// 变量复位
        /// </summary>
        Reset = 3,
        /// <summary>
        /// 变量上升沿
        /// </summary>
        Rising = 16,
        /// <summary>
        /// 变量下降沿
        /// </summary>
        Falling = 32,
    }
}
