namespace Draverio.View.Programs.FuncBlocks.Coops
{
    // 枚举类
    // 插入对象行为
    // 2024/7/14
    // 2024/11/13 更名
    /// <summary>
    /// 插入对象行为
    /// </summary>
    public enum Enum_CoopInsertObject
    {
        /// <summary>
        /// 括号补全
        /// </summary>
        BracketCompletion = 0,


        /// <summary>
        /// 括号换行
        /// </summary>
        BracketNewline = 1,


        /// <summary>
        /// 插入略过
        /// </summary>
        BracketSkip = 2,
    }
}
