namespace Draverio.Common.Programs.CodeSys.LDs
{
    /// <summary>
    /// ラダーにおいて、種類を表す列挙型。
    /// </summary>
    public enum Enum_LDBaseLogic
    {
        /// <summary>なし</summary>
        None = 0,
        /// <summary>条件式を表す</summary>
        Contact = 1,
        /// <summary>挿入命令を表す</summary>
        Coil = 2,
        /// <summary>その他</summary>
        Block = 4,
        And = 8,
        Or = 16,
        Equal = 32,
        Exec = 64,
        EXPRESSION = 128,
        LOAD = 256,
        LOGIC = 512,
        SET = 1024,
        STORE = 2048,
        To = 4096,
        com = 8192,
        nod = 16384,
        // Names 006 (CodeSys POU editor) uses
        I = 32768,
        R = 65536,
        Jump = 131072,
        RET = 262144,
        NormalBox = 524288,
        ProgressLR = 1048576,
        // Names 025 (CodeSys POU model) uses
        NONE = None, COIL = Coil, LD_Function = Block,
    }
}
