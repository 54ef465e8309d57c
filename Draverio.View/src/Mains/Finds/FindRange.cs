/*
 * Wraps each Enum_FindRange value in an object whose ToString yields display text. The static List
 * is built once, with one new FindRange for every value of Enum_FindRange, ordered by underlying
 * value. ToString maps All, Current and Selection to their resource strings. Any other value falls
 * back to object.ToString, which yields the type name. E gives back the wrapped value, so a
 * selected instance can be turned back into its enum.
 */
using Draverio.Common.Mains.Finds;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 検索範囲です。
    /// </summary>
    public class FindRange : IFindRange
    {
        /// <summary>
        /// 一覧を取得します。
        /// </summary>
        public static readonly List<FindRange> List = (from e in Enum.GetValues(typeof(Enum_FindRange)).Cast<Enum_FindRange>() select new FindRange(e)).ToList();

        /// <summary>
        /// 列挙型を設定します。
        /// </summary>
        Enum_FindRange e;

        /// <summary>
        /// 初期化を実行します。
        /// </summary>
        /// <param name="_e">列挙型</param>
        public FindRange(Enum_FindRange _e)
        {

            //-----
            // 実行

            // フィールドを設定します。
            this.e = _e;
        }

        /// <summary>
        /// 文字列に変換します。
        /// </summary>
        public override string ToString()
        {

            //-----
            // 分岐

            // 検索対象が[all]の場合
            if (this.e == Enum_FindRange.All)

                // 文字列を返します。
                return Common.Properties.Resources.FindRange_All;

            // 検索対象が[current]の場合
            if (this.e == Enum_FindRange.Current)

                // 文字列を返します。
                return Common.Properties.Resources.FindRange_Current;

            // 検索対象が[selection]の場合
            if (this.e == Enum_FindRange.Selection)

                // 文字列を返します。
                return Common.Properties.Resources.FindRange_Selection;

            // 上記以外の場合

            // 文字列を返します。
            return base.ToString();
        }

        /// <summary>
        /// 列挙型を取得します。
        /// </summary>
        public Enum_FindRange E
        {
            // Nothing in the class reassigns the field after construction, so E always returns the
            // value passed to the constructor.
            get
            {

                // 列挙型を返します。
                return this.e;
            }
        }
    }
}
