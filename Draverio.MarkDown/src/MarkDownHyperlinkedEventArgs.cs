/*
 * Carries the MMDHyperlink model of a clicked Markdown hyperlink as event data; the model is set
 * once in the constructor and exposed read-only through Core.
 */
using Draverio.MarkDown.Core;
using System;
using System.Windows;

namespace Draverio.MarkDown
{
    /// <summary>
    /// ＭＤ用ハイパーリンクをクリックしたときのイベント引数
    /// </summary>
    public class MarkDownHyperlinkedEventArgs 
        : EventArgs
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_core">ハイパーリンクモデル</param>
        public MarkDownHyperlinkedEventArgs(MMDHyperlink _core)
        {
            this.Core = _core;
        }

        /// <summary>
        /// ハイパーリンクモデルを取得
        /// </summary>
        public MMDHyperlink Core
        { get; private set; }
    }
}
