/*
 * Represents unary minus applied to a single operand node in the parsed G-code tree. Like the
 * other composite nodes, it first pushes pending line and text offsets down to its operand through
 * DownMove. It then answers position queries by descending into the operand only when the
 * operand's span contains or intersects the requested position or range. Otherwise it falls back
 * to the base node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.MotionControls.GCode;

namespace Draverio.GCode.Primaries
{
    /// <summary>
    /// GCodeの単項マイナスのクラスです。
    /// </summary>
    public class GNegative : GObject, IGNegative
    {
        private IGObject value;

        /// <summary>
        /// 値を取得または設定します。
        /// </summary>
        public IGObject Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// 文字列を取得します。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Prints a minus sign followed by the operand's own text, so an operand printing 5
            // gives -5, and a null operand gives just "-".
            return string.Format("-{0}", this.value);
        }

        /// <summary>
        /// 配下の要素の相対位置を絶対位置に変換する処理を、このオブジェクトおよび子孫全てに下向きに適用します。
        /// </summary>
        public override void DownMove()
        {
            base.DownMove();
            // When nothing is pending, the operand already has absolute positions and is left
            // untouched.
            if (this.DownMoveLine == 0 && this.DownMoveTextOffset == 0)
            {
                return;
            }
            if (this.Value is GObject)
            {
                ((GObject)this.Value)._DownMove(this.DownMoveLine, this.DownMoveTextOffset);
            }
            // Resetting the pending offsets ensures the operand is shifted only once, however
            // often DownMove runs.
            this.DownMoveLine = 0;
            this.DownMoveTextOffset = 0;
        }

        /// <summary>
        /// 指定した範囲にあるか、指定した範囲を内包するかのいずれか片方を満たす先頭の要素を返します。
        /// </summary>
        /// <param name="start">文字列の位置。文字を指しているなら、文字列の長さは1です。</param>
        /// <returns>指定した位置の先頭の要素。もし見つからなかった場合はnullを返す。</returns>
        public override IGObject GetObject(int start)
        {
            // DownMove must run before Contains so that the operand's span is absolute when
            // compared with start.
            this.DownMove();
            if (this.Value != null && this.Value.Contains(start))
            {
                return this.Value.GetObject(start);
            }
            return base.GetObject(start);
        }
        /// <summary>
        /// 指定した範囲にあるか、指定した範囲を内包するかのいずれか片方を満たす、指定した型の要素を返します。
        /// </summary>
        /// <param name="start">文字列の位置。文字を指しているなら、文字列の長さは1です。</param>
        /// <returns>指定した位置の先頭の要素。もし見つからなかった場合はnullを返す。</returns>
        public override IGObject GetObject(int start, System.Type type)
        {
            this.DownMove();
            if (this.Value != null && this.Value.Contains(start))
            {
                return this.Value.GetObject(start, type);
            }
            return base.GetObject(start, type);
        }
        /// <summary>
        /// objに関連する任意のオブジェクトを取り出し、listに追加します。戻り値はありません。
        /// </summary>
        /// <param name="list">関連する変数を読み込むリスト。</param>
        /// <param name="obj">指定した位置の先頭の要素。もし見つからなかった場合はnullを返す。</param>
        /// <param name="start">文字列の位置。文字を指しているなら、文字列の長さは1です。</param>
        /// <param name="count">選択している文字列の長さ。文字を指しているなら、文字列の長さは1です。</param>
        public override void GetRelateds(IList<IGObject> list, IGObject obj, int start, int count)
        {
            this.DownMove();
            base.GetRelateds(list, obj, start, count);
            // A range query uses Intersect rather than Contains so that it reaches the operand
            // whenever any part of the range overlaps it.
            if (this.Value != null && this.Value.Intersect(start, count))
            {
                this.Value.GetRelateds(list, obj, start, count);
            }
        }
        /// <summary>
        /// procの解析時におけるエラーをlistに読み込みます。
        /// </summary>
        /// <param name="list">エラーを読み込むリスト。</param>
        /// <param name="start">想定される範囲の文字列の位置。文字を指しているなら、文字列の長さは1です。</param>
        /// <param name="count">想定される範囲の文字列の長さ。文字を指しているなら、文字列の長さは1です。</param>
        public override void GetErrors(IList<IGObject> list, int start, int count)
        {
            this.DownMove();
            base.GetErrors(list, start, count);
            if (this.Value != null && this.Value.Intersect(start, count))
            {
                this.Value.GetErrors(list, start, count);
            }
        }
    }
}
