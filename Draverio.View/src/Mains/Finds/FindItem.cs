using Draverio.Common.Mains.Finds;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// アイテムです。
    /// </summary>
    public class FindItem
    {
        /// <summary>
        /// 列挙型を設定します。
        /// </summary>
        Enum_FindItem e;

        /// <summary>
        /// テキストを設定します。
        /// </summary>
        string text;

        /// <summary>
        /// 初期化を実行します。
        /// </summary>
        /// <param name="_e">列挙型</param>
        /// <param name="_text">テキスト</param>
        public FindItem(Enum_FindItem _e, string _text)
        {

            //-----
            // 実行

            // フィールドを設定します。
            this.e = _e;
            // The text is stored as given, without a null check, so a null argument makes Text
            // return null.
            this.text = _text;
        }

        /// <summary>
        /// 列挙型を取得します。
        /// </summary>
        public Enum_FindItem E
        {
            // There is no setter and the fields are only assigned in the constructor, so an item
            // never changes after construction.
            get
            {

                // 列挙型を返します。
                return this.e;
            }
        }

        /// <summary>
        /// テキストを取得します。
        /// </summary>
        public string Text
        {
            get
            {

                // テキストを返します。
                return this.text;
            }
        }
    }
}
