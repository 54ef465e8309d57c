using Draverio.Common.Programs.Values;

namespace Draverio.View.Mains.ValLists.ValElems
{
    /// <summary>
    /// 変数要素ベースフィルター
    /// </summary>
    public class ValElemBaseFilter
    {
        private IValBaseType bas;       // 変数ベース

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ValElemBaseFilter(IValBaseType _bas)
        {
            // The base is stored as given. ToString reads its Description, so a null base throws
            // there.
            bas = _bas;
        }

        /// <summary>
        /// 文字列化
        /// </summary>
        override public string ToString()
            => bas.Description;

        /// <summary>
        /// 変数ベースの取得
        /// </summary>
        public IValBaseType Bas
            => bas;
    }
}
