namespace Draverio.Common.Programs.CodeSys.Directories
{
    /// <summary>
    /// POU内で名前空間を規定するオブジェクト
    /// </summary>
    public interface ICsFolder
    {
        /// <summary>
        /// ディレクトリ名を取得する。
        /// </summary>
        string Name { get; }

        /// <summary>フォルダの名前を変更する</summary>
        void Rename(string newname);
    }
}
