using System.ComponentModel;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POUのオブジェクトを並列に格納します。
    /// </summary>
    public interface IPouSequ : IPouObj, INotifyPropertyChanged, IQList<IPouObj>
    {
        /// <summary>指定されたObjを所有する場合にIndexを得る</summary>
        int IndexOf(IPouObj obj);

        /// <summary>指定したインデックスの場所にオブジェクトを挿入する。</summary>
        void Insert(int index, IPouObj obj);

        /// <summary>指定されたインデックスのオブジェクトを置換する。</summary>
        void Replace(int index, IPouObj obj);

        /// <summary>指定されたオブジェクトを探して削除する。</summary>
        void Remove(IPouObj obj);

        /// <summary>指定された連続するオブジェクトを削除する。</summary>
        void RemoveRange(int start, int count);

        /// <summary>指定された連続するオブジェクトを抜き出して返す。</summary>
        IPouSequ GetRange(int start, int count);

        /// <summary>
        /// 指定された位置を含むかどうかを表す。
        /// </summary>
        bool Contains(IPouObj obj, int start, int count);

        /// <summary>集合から上位のを検索する</summary>
        int IndexOfAncestor(IPouObj obj);
    }
}
