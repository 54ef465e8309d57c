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
    }
}
