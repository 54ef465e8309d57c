namespace Draverio.LLM.Gens
{

    /// <summary>
    /// AI 批处理正在做的任务
    /// </summary>
    public enum Enum_AnswerTodo
    {
        /// <summary>
        /// 修复中间语言错误
        /// </summary>
        FixILError,

        /// <summary>
        /// 生成汇编语言
        /// </summary>
        GenILProgram,

        /// <summary>
        /// 生成地址注释
        /// </summary>
        GenValueComments,

        /// <summary>
        /// 转换成 C 语言
        /// </summary>
        GenCProgram,
    }
}
