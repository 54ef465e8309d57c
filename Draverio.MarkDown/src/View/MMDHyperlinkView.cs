/*
 * Extends the WPF Hyperlink with a Core dependency property that holds an MMDHyperlink model and
 * defaults to null. Whenever that value changes, WPF calls the static callback, which forwards to
 * the virtual OnCoreChanged so subclasses can react; the base implementation does nothing.
 */
using Draverio.MarkDown.Core;
using System.Windows;
using System.Windows.Documents;

namespace Draverio.MarkDown.View
{
    /// <summary>
    /// ＭＤ用ハイパーリンク表示ビュー
    /// </summary>
    public class MMDHyperlinkView
        : Hyperlink
    {
        /// <summary>
        /// モデルのＤＰ
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(MMDHyperlink), typeof(MMDHyperlinkView),
            new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// モデルを取得／設定
        /// </summary>
        public MMDHyperlink Core
        {
            get { return (MMDHyperlink)GetValue(CoreProperty); } 
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// モデルが変更されたときのコールバック
        /// </summary>
        /// <param name="d">該当のビュー</param>
        /// <param name="e">イベント引数</param>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The type check passes subclasses of this view too, and quietly ignores any other
            // DependencyObject.
            if (d is MMDHyperlinkView) ((MMDHyperlinkView)d).OnCoreChanged(e);
        }
        /// <summary>
        /// モデルが変更されたとき
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
