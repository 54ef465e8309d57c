/*
 * Keeps stored text ranges pointing at the same content after a span of the old text is replaced
 * by text of a different length. Derived types pass in the change as three values: the old span's
 * start, the old span's length, and the new length minus the old. The protected virtual method
 * then updates each TextRange in place. It does this by comparing each range with the old span.
 */
using Draverio.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Compares.FuncBlocks
{
    /// <summary>
    /// 文章比較で、比較した文章の間で、文章の位置や範囲を、内容の変更に合わせて同期をとる基底型です。
    /// </summary>
    /// <remarks>
    /// 比較する文章の一方を他方に合わせて変更する機能は、元来は文章比較ではありません。
    /// しかし変更検出の結果を利用するため、そのような機能も提供してはどうかとひらめきました。
    /// そして同じオブジェクトを使いまわす設計をしています。同目的の型を派生型にすることとします。
    /// </remarks>
    public abstract class TextDifference_LocationSync
    {
        protected TextDifference_LocationSync()
        {
        }

        /// <summary>
        /// 指定した差異情報に合わせて、指定した文章の範囲情報の同期をとります。
        /// </summary>
        /// <param name="ranges">文章の範囲情報のコレクション。</param>
        /// <param name="changed_start">文字列の変更前文字列の開始位置。</param>
        /// <param name="changed_count">文字列の変更前文字列の長さ。</param>
        /// <param name="changed_delta">文字列の変更後-変更前文字列の長さ。</param>
        protected virtual void SynchrousLocation(IEnumerable<TextRange> ranges, int changed_start, int changed_count, int changed_delta)
        {
            // Each range is updated on its own, so the order of the collection does not affect the
            // result.
            foreach (var r in ranges)
            {
                //区間がNULLだったり、長さが0の場合は作業しない。
                if (r == null || r.IsEmpty())
                {
                    continue;
                }

                //「変更前」と重複のある範囲なら修正。重複しないならスルー
                var r_start = r.TextStart;
                var r_count = r.TextCount;
                // A range that ends exactly where the change begins is left alone, even when text
                // is inserted there.
                if (r_start + r_count > changed_start)
                {
                    //変更範囲より後ろにある範囲は、位置だけをずらす
                    if (r_start >= changed_start + changed_count)
                    {
                        // With changed_count 0 (a pure insertion), a range starting at the
                        // insertion point lands here and is shifted rather than grown.
                        r.TextStart += changed_delta;
                    }
                    //変更範囲に完全に含まれる範囲は消える
                    else if (r_start >= changed_start && r_start + r_count <= changed_start + changed_count)
                    {
                        // Only the length is zeroed; the start keeps its old value.
                        r.TextCount = 0;
                    }
                    //変更範囲を完全に含む範囲は、長さだけを変更する
                    else if (r_start <= changed_start && r_start + r_count >= changed_start + changed_count)
                    {
                        // Example: change at 10, count 5, delta +3; a range at 8 of length 10
                        // becomes length 13.
                        r.TextCount += changed_delta;
                    }
                    //変更範囲の中で始まり、その後ろで終わる範囲は、先端を削って移動する
                    else if (r_start >= changed_start)
                    {
                        //新しい先頭位置
                        var new_start = Math.Max(r_start, changed_start + changed_count);

                        //新しい文章の長さ
                        r_count = r_start + r_count - new_start;
                        // Here new_start is the end of the old span, since r_start lies inside it;
                        // e.g. change at 10, count 5, delta +3 turns a range at 12 of length 6
                        // into one at 18 of length 3.
                        r_start = new_start;
                        r_start += changed_delta;
                        r.TextStart = r_start;
                        r.TextCount = r_count;
                    }
                    //変更範囲の前で始まり、その中で終わる範囲は、終端を変更開始位置までに切る
                    else
                    {
                        // Example: a range at 7 of length 5 against a change at 10 becomes length
                        // 3, keeping only the text before the change.
                        r_count = changed_start - r_start;
                        r.TextCount = r_count;
                    }
                }
            }
        }
    }
}
