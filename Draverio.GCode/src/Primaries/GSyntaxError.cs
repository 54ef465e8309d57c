/*
 * A node marking a syntax violation of a given kind in the parsed text. It reports itself when
 * errors are gathered over a range and builds a localized message from its kind. It also ranks its
 * kind into one of three priority levels: 0 for normal, 1 for fatal and 2 for a weak hint of an
 * error.
 */
using System.Collections.Generic;
using Draverio.Common;
using Draverio.Common.MotionControls.GCode;

namespace Draverio.GCode.Primaries
{
    /// <summary>
    /// GCodeの文法違反エラーの基底クラスです。
    /// </summary>
    public class GSyntaxError : GObject, IGSyntaxError
    {
        private Enum_GSyntaxError e;
        public GSyntaxError()
        {
        }

        /// <summary>
        /// エラーの種類を取得または設定します。
        /// </summary>
        public Enum_GSyntaxError E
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
            return string.Format("GSyntaxError:{0}", this.e);
        }

        /// <summary>
        /// エラーの種類に対応する多国語対応のエラー表示を取得します。
        /// </summary>
        /// <returns></returns>
        public string GetMessage()
        {
            // The key follows the pattern Error.GCodeError.Syntax.<kind name>, so each enum member
            // needs a matching resource entry.
            return App.LS["Error.GCodeError.Syntax." + this.e.ToString()].ToString();
        }

        /// <summary>
        /// このエラーの優先度を取得します。
        /// 0～2の整数を返します。0なら通常エラー。1なら致命的なエラー。2ならエラーの片鱗を示す弱いエラー。
        /// </summary>
        /// <returns></returns>
        public int GetPriority()
        {
            // Errors where something was expected but a different thing was found rank 0.
            // Unmatched characters, the preprocessor mismatch, and unnecessary decimal points,
            // names or periods rank 1. Unnecessary characters, expressions and text, and unsolved
            // expressions rank 2. For example, UnnecessaryPeriod gives 1.
            switch (this.e)
            {
                case Enum_GSyntaxError.CharacterExpectedButLineFeed:
                case Enum_GSyntaxError.CharacterExpectedButEnd:
                case Enum_GSyntaxError.CharacterExpectedButOthers:
                case Enum_GSyntaxError.ExpressionExpectedButEnd:
                case Enum_GSyntaxError.ExpressionExpectedButLineFeed:
                case Enum_GSyntaxError.ExpressionExpectedButOthers:
                case Enum_GSyntaxError.FunctionExpectedButLineFeed:
                case Enum_GSyntaxError.IfExpectedButOthers:
                case Enum_GSyntaxError.LineFeedExpectedButOthers:
                    return 0;
                case Enum_GSyntaxError.CharacterUnmatchedButEnd:
                case Enum_GSyntaxError.CharacterUnmatchedButLineFeed:
                case Enum_GSyntaxError.CharacterUnmatchedButOthers:
                case Enum_GSyntaxError.PreProcessorExpectedButOthers:
                    return 1;
                case Enum_GSyntaxError.UnnecessaryCharacter:
                case Enum_GSyntaxError.UnnecessaryExpression:
                case Enum_GSyntaxError.UnsolvedExpression:
                    return 2;

                case Enum_GSyntaxError.UnnecessaryDecimalPoint:
                case Enum_GSyntaxError.UnnecessaryNames:
                case Enum_GSyntaxError.UnnecessaryPeriod:
                    return 1;

                case Enum_GSyntaxError.UnnecessaryText:
                    return 2;
            }
            // Any kind not listed, including any new enum member, falls back to 0, the normal
            // level.
            return 0;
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
            // The error is added after the base results, so it follows whatever the base
            // contributes for the same range.
            list.Add(this);
        }
    }
}
