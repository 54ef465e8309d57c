namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// 説明文を伴う四角形
    /// </summary>
    public interface IPouCfcComment
    {
        /// <summary>構成要素の名前</summary>
        string Text { get; set; }
    }
}
