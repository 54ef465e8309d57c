namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// Kinds of diagram error; the explicit values fix the number of each kind.
    /// </summary>
    public enum Enum_CsError
    {
        /// <summary>
        /// 模块间方向流循环引用。
        /// </summary>
        CycleIncluded = 0,
        /// <summary>
        /// 方块输入未连接。
        /// </summary>
        MissInput = 1,
        /// <summary>
        /// 方块输出未连接。
        /// </summary>
        MissOutput = 2,
        /// <summary>
        /// 方块左断，仅方块层使用。
        /// </summary>
        DisconnectLeft = 3,
        /// <summary>
        /// 方块右断，仅方块层使用。
        /// </summary>
        DisconnectRight = 4,
        /// <summary>
        /// 未定义的错误。
        /// </summary>
        Undefined = 5,
        /// <summary>
        /// 语法错误。
        /// </summary>
        SyntaxError = 6,
        /// <summary>
        /// 不支持的数据类型。
        /// </summary>
        UnsupportedDataType = 7,
        /// <summary>
        /// 该模块的结构异常。
        /// </summary>
        StructureInvalid = 8,
        NormalError = 9,
        PouArgError = 10,
        PouArgInputErrorAsSt = 11,
        // Names 025 (CodeSys POU model) uses
        IlligalDataType = UnsupportedDataType, Link_OutputMissed = MissOutput, StError = SyntaxError,
    }
}
