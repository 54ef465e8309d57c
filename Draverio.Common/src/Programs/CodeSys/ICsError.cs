namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// Check操作で洗い出されたエラーを表す。
    /// </summary>
    public interface ICsError
    {
        /// <summary>エラー種別</summary>
        Enum_CsError E { get; }

        /// <summary>エラーの説明</summary>
        string Message { get; }
    }
}
