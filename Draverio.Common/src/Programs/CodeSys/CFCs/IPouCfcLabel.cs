namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// 函数ブロック奥で使われる粘土を生え伸ばす
    /// </summary>
    public interface IPouCfcLabel
    {
        /// <summary>指名されたendpinにあたるテキスト</summary>
        string Text { get; }
    }
}
