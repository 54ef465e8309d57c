/*
 * Builds the display text for a value error from an error code, an optional custom message and an
 * optional IValBaseType. Message is recomputed by _GetMessage on every read. A non-empty custom
 * message wins. Otherwise the text is looked up in App.LS under a key made from the code's enum
 * name. For OutOfRange with Bas set, range bounds are formatted and appended, so Bas should be
 * assigned before Message or ToString is read.
 */
using Draverio.Common;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Langs;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Values
{
    /// <summary>
    /// 値に関するエラーの情報を格納するクラス
    /// </summary>
    public class ValError : IValError
    {
        /// <summary>
        /// コード取得用
        /// </summary>
        private Enum_IValError e;
        /// <summary>
        /// メッセージ保存先
        /// </summary>
        private string message;

        /// <summary>
        /// 文章解析用基本構造
        /// </summary>
        private IValBaseType bas;

        /// <summary>
        /// コードから初期化する
        /// </summary>
        /// <param name="_e">エラーコード</param>
        public ValError(Enum_IValError _e)
        {
            e = _e;
            // A null message makes _GetMessage fall back to the localized lookup.
            message = null;
        }

        /// <summary>
        /// コードとメッセージから初期化する
        /// </summary>
        /// <param name="_e">エラーコード</param>
        /// <param name="_message">メッセージ</param>
        public ValError(Enum_IValError _e, string _message)
        {
            e = _e;
            message = _message;
        }

        /// <summary>
        /// グラフィック化可能な文章に変換する
        /// </summary>
        /// <returns>グラフィック化可能な文章</returns>
        public override string ToString()
        {
            return Message;
        }

        /// <summary>
        /// エラーコードを取得する
        /// </summary>
        public Enum_IValError E
        {
            get
            {
                return e;
            }
        }

        /// <summary>
        /// メッセージを取得する
        /// </summary>
        public string Message
        {
            get
            {
                // Nothing is cached, so a later change to Bas changes the returned text.
                return _GetMessage();
            }
        }

        /// <summary>
        /// 文法解析用基本構造を対応付ける
        /// </summary>
        public IValBaseType Bas
        {
            get
            {
                return bas;
            }

            set
            {
                // Only OutOfRange errors use this structure when building the message.
                bas = value;
            }
        }

        /// <summary>
        /// メッセージを取得する
        /// </summary>
        /// <returns>メッセージ</returns>
        protected string _GetMessage()
        {
            // ユーザー設定がされているとき
            if (!string.IsNullOrEmpty(message))
            {
                // An empty string counts as unset, and a custom message skips the range details
                // even for OutOfRange.
                return message;
            }

            // 基本言語を取得する
            LangText basText = App.LS["Error.ValError." + e];
            LangText formatText = null;
            if (e == Enum_IValError.OutOfRange)
            {
                formatText = App.LS["Error.ValError." + e + ".Format"];
                // 補足が発生しているとき
                if(bas?.HasEx ?? false)
                {
                    // With extra bounds present, the FormatEx template replaces Format, because it
                    // takes five arguments instead of three.
                    formatText = App.LS["Error.ValError." + e + ".FormatEx"];
                }
                // 正しく取得できているとき
                if (basText != null && formatText != null && bas != null)
                {
                    string start = bas.Start.ToString();
                    string end = bas.End.ToString();
                    // Bounds for a base other than 10 are rendered with QConverters.SXY.ToSource
                    // instead of ToString.
                    if (bas.NBase != 10)
                    {
                        start = QConverters.SXY.ToSource(bas.Start);
                        end = QConverters.SXY.ToSource(bas.End);
                    }
                    if (bas.HasEx)
                    {
                        string eStart = bas.EStart.ToString();
                        string eEnd = bas.EEnd.ToString();
                        if (bas.NBase != 10)
                        {
                            eStart = QConverters.SXY.ToSource(bas.EStart);
                            eEnd = QConverters.SXY.ToSource(bas.EEnd);
                        }
                        // The result is the base text, a comma, then the template filled with
                        // bas.E as {0}, the bounds as {1} and {2}, and the extra bounds as {3} and
                        // {4}.
                        return basText + "," + string.Format(formatText.ToString(), bas.E, start, end, eStart, eEnd);
                    }
                    else
                    {
                        return basText + "," + string.Format(formatText.ToString(), bas.E, start, end);
                    }
                }
            }


            // 取得できないとき
            if (basText != null)
            {
                return basText.ToString();
            }

            // With no text found, Message and ToString both return an empty string.
            return string.Empty;
        }
    }
}
