using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.CodeSys.Tasks;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// アプリケーションファイルの情報を扱うモデルの規定
    /// </summary>
    public interface ICsApplication
    {
        /// <summary>
        /// アプリケーション名
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// ライブラリの集合を得る。
        /// </summary>
        ICsLibraryManager LibraryManager { get; }

        /// <summary>
        /// タスクを得る。
        /// </summary>
        ICsTaskConfiguration TaskConfiguration { get; }
    }
}
