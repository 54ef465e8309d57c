/*
 * Represents a function application in the parsed G-code tree: a function kind plus an ordered
 * list of argument nodes, each with its own text span. DownMove pushes any pending line and text
 * offset from this node into every argument once, and the lookups run it first so spans are
 * absolute before comparison. GetContainsIndex binary-searches the arguments by text offset.
 * GetObject, GetRelateds and GetErrors use it to descend only into the arguments that cover the
 * requested position or range.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.GCode;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.GCode.Primaries
{
    /// <summary>
    /// GCodeの関数を示すクラスです。
    /// </summary>
    public class GFunc : GObject, IGFunc
    {
        private GFuncType functype;

        /// <summary>
        /// 関数の種類を取得または設定します。
        /// </summary>
        public GFuncType FuncType
        {
            get
            {
                return this.functype;
            }
            set
            {
                this.functype = value;
            }
        }

        /// <summary>
        /// This explicit interface implementation lets IGFunc callers see the interface type while
        /// the class exposes the concrete GFuncType.
        /// </summary>
        IGFuncType IGFunc.FuncType
        {
            get
            {
                return this.FuncType;
            }
        }

        /// <summary>
        /// 引数のリストを取得します。
        /// </summary>
        public IList<IGObject> Items
        {
            get
            {
                return this.items;
            }
        }

        /// <summary>
        /// 引数の個数を取得します。
        /// </summary>
        public int Count
        {
            get
            {
                return this.items.Count();
            }
        }

        /// <summary>
        /// 指定した添数の引数を取得します。範囲外の場合はnullを返します。
        /// </summary>
        /// <param name="id">引数の添数。</param>
        /// <returns></returns>
        public IGObject this[int id]
        {
            get
            {
                // An out-of-range index, including the -1 that GetContainsIndex returns on a miss,
                // yields null instead of throwing, and GetContains relies on this.
                if (id < 0 || id >= this.Count)
                {
                    return null;
                }
                return this.items[id];
            }
        }

        private List<IGObject> items = new List<IGObject>();

        /// <summary>
        /// 文字列を生成します。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("GFunc[{0}]", this.Count);
        }

        /// <summary>
        /// 配下の要素の相対位置を絶対位置に変換する処理を、このオブジェクトおよび子孫全てに下向きに適用します。
        /// </summary>
        public override void DownMove()
        {
            base.DownMove();
            // When no offset is pending, the arguments already have absolute spans and the walk
            // stops here.
            if (this.DownMoveLine == 0 && this.DownMoveTextOffset == 0)
            {
                return;
            }
            foreach (var arg in this.items)
            {
                if(arg is GObject)
                {
                    ((GObject)arg)._DownMove(this.DownMoveLine, this.DownMoveTextOffset);
                }
            }
            // Clearing the pending offsets after handing them down makes repeated calls harmless;
            // otherwise each call would shift the arguments again.
            this.DownMoveLine = 0;
            this.DownMoveTextOffset = 0;
        }

        /// <summary>
        /// 指定した位置に含む配下の要素の添数を返します。
        /// </summary>
        /// <param name="start"></param>
        /// <returns>見つからなかった場合、-1を返します。</returns>
        public int GetContainsIndex(int start)
        {
            // Spans must be absolute before comparing, and the search assumes arguments are
            // ordered by TextOffset without overlap.
            this.DownMove();
            // An empty list gives max -1, skips the loop and fails both end checks, so the result
            // is -1.
            int min = 0, max = this.Count - 1, middle;
            // Each step drops the middle argument together with one side, and the loop stops once
            // at most two candidates remain. With five arguments and start inside argument 3,
            // middle 2 lies before start, so min becomes 3 and the loop ends; the min check then
            // returns 3.
            while (min + 1 < max)
            {
                middle = (min + max) >> 1;
                var obj = this[middle];
                if (obj.Contains(start))
                {
                    return middle;
                }
                else if (start < obj.TextOffset)
                {
                    max = middle - 1;
                }
                else if (start >= obj.TextOffset + obj.TextLength)
                {
                    min = middle + 1;
                }
            }
            // The loop can exit with min and max still untested, or with max moved below min by
            // max = middle - 1, so both are bounds-checked and tested here.
            if (min >= 0 && min < this.Count)
            {
                if (this[min].Contains(start)) { return min; }
            }
            if (max >= 0 && max < this.Count)
            {
                if (this[max].Contains(start)) { return max; }
            }
            return -1;
        }

        /// <summary>
        /// 指定した位置に含む配下の要素を返します。
        /// </summary>
        /// <param name="start">文字列の位置。文字を指しているなら、文字列の長さは1です。</param>
        /// <returns>指定した位置の先頭の要素。もし見つからなかった場合はnullを返す。</returns>
        public IGObject GetContains(int start)
        {
            return this[this.GetContainsIndex(start)];
        }

        /// <summary>
        /// 指定した範囲にあるか、指定した範囲を内包するかのいずれか片方を満たす先頭の要素を返します。
        /// </summary>
        /// <param name="start">文字列の位置。文字を指しているなら、文字列の長さは1です。</param>
        /// <returns>指定した位置の先頭の要素。もし見つからなかった場合はnullを返す。</returns>
        public override IGObject GetObject(int start)
        {
            IGObject result;
            // The search first descends into the argument covering start so that the deepest match
            // wins. The base lookup on this node applies only when no argument covers start or the
            // descent returns null.
            var obj = this.GetContains(start);
            if(obj != null)
            {
                result = obj.GetObject(start);
                if (result != null)
                {
                    return result;
                }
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
            IGObject result;
            var obj = this.GetContains(start);
            if (obj != null)
            {
                result = obj.GetObject(start, type);
                if (result != null)
                {
                    return result;
                }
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
            base.GetRelateds(list, obj, start, count);
            // b and e are the arguments holding the first and last character of the range. A miss
            // on either side widens the scan to the first or last argument, so no argument
            // overlapping the range is skipped.
            int b = this.GetContainsIndex(start);
            int e = this.GetContainsIndex(start + count - 1);
            if(b < 0) { b = 0; }
            if(e < 0) { e = this.Count - 1; }
            for(int i = b; i <= e; i++)
            {
                var o = this[i];
                if(o != null)
                {
                    o.GetRelateds(list, obj, start, count);
                }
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
            base.GetErrors(list, start, count);
            // This uses the same range narrowing as GetRelateds, collecting errors from every
            // argument that may overlap the range.
            int b = this.GetContainsIndex(start);
            int e = this.GetContainsIndex(start + count - 1);
            if (b < 0) { b = 0; }
            if (e < 0) { e = this.Count - 1; }
            for (int i = b; i <= e; i++)
            {
                var o = this[i];
                if (o != null)
                {
                    o.GetErrors(list, start, count);
                }
            }
        }
    }
}
