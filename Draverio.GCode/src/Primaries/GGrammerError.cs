/*
 * A node marking a grammar error of a given kind in the parsed text. It reports itself when errors
 * are gathered over a range, and it looks up a localized message by its kind.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.GCode;
using System.Collections.Generic;

namespace Draverio.GCode.Primaries
{
    /// <summary>
    /// GCode文法解析エラーの基底クラスです。
    /// </summary>
    public class GGrammerError : GObject, IGGrammerError
    {
        private Enum_GGrammerError e;

        /// <summary>
        /// エラーの種類を取得または設定します。
        /// </summary>
        public Enum_GGrammerError E
        {
            get
            {
                return this.e;
            }
            set
            {
                this.e = value;
            }
        }

        /// <summary>
        /// 文字列を取得します。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("GrammerError:{0}", this.e);
        }

        /// <summary>
        /// エラーの種類に対応する多国語対応のエラー表示を取得します。
        /// </summary>
        /// <returns></returns>
        public string GetMessage()
        {
            // The resource key is built from the enum member name, so kind X reads
            // Error.GCodeError.Grammer.X, and each member needs a matching resource entry.
            return App.LS["Error.GCodeError.Grammer." + this.e.ToString()].ToString();
        }

        /// <summary>
        /// このエラーをlistに読み込みます。
        /// </summary>
        /// <param name="list">エラーを読み込むリスト。</param>
        /// <param name="start">想定される範囲の文字列の位置。文字を指しているなら、文字列の長さは1です。</param>
        /// <param name="count">想定される範囲の文字列の長さ。文字を指しているなら、文字列の長さは1です。</param>
        public override void GetErrors(IList<IGObject> list, int start, int count)
        {
            base.GetErrors(list, start, count);
            // The error is added after the base collection, so it follows whatever the base
            // contributes.
            list.Add(this);
        }
    }
}
