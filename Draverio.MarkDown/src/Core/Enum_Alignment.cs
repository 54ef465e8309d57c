namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// 表列の文字寄せ: ":--" or "---" Left, "--:" Right, ":-:" Center.
    /// </summary>
    public enum Enum_Alignment
    {
        Left,
        Right,
        Center,
    }
}
