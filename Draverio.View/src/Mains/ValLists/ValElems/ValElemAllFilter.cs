using Draverio.Common.Properties;

namespace Draverio.View.Mains.ValLists.ValElems
{
    /// <summary>
    /// 変数要素全てのフィルター
    /// </summary>
    public class ValElemAllFilter
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ValElemAllFilter()
        { }

        /// <summary>
        /// 文字列化
        /// </summary>
        override public string ToString()
            => Resources.All;
    }
}
