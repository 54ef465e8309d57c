namespace Draverio.Core.Programs.Ladders.LadExs.CAMs
{
    /// <summary>
    /// CAM 的指令运行模式
    /// </summary>
    public enum Enum_CAMMode
    {
        /// <summary>
        /// 置位
        /// </summary>
        SET,
        /// <summary>
        /// 重置
        /// </summary>
        RST,
    }
    /// <summary>
    /// CAM 指令的参照模式
    /// </summary>
    public enum Enum_CAMRefMode
    {
        /// <summary>
        /// 无参照
        /// </summary>
        None,
        /// <summary>
        /// 有参照
        /// </summary>
        Only,
    }
}
