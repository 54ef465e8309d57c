namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POU-STにおいて値を入力や出力が行えるオブジェクトの型。
    /// </summary>
    public enum Enum_PouObj
    {
        /// <summary>空白</summary>
        Empty,
        /// <summary>AND</summary>
        And,
        /// <summary>OR</summary>
        Or,
        /// <summary>子が複数ある</summary>
        Branch,
        /// <summary>FROM-TO</summary>
        From,
        /// <summary>FROM-TO</summary>
        To,
        /// <summary>代入インストラクション命令</summary>
        Assign,
        /// <summary>ユニット系</summary>
        Unit,
        /// <summary>文字列</summary>
        Text,
        PouArg,
        Sequ,
        Sequence,
        Root,
        Fork,
        Parallel,
        SomeParallel,
        Convert,
        PositiveOut,
        NegativeOut,
        // Names 006 (CodeSys POU editor) uses
        IF,
        WHILE,
        FOR,
    }
}
