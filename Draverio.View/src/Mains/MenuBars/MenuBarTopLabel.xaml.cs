/*
 * Draws one tab label of the menu bar: a rounded tab outline built from the control's own size,
 * stroked and filled according to its state. Update picks the look with keyboard focus first, then
 * selection, then mouse hover. It runs on load, on resize, on hover and focus changes, on
 * IsSelected changes, and whenever the owning MenuBarSuit, reached through root, recalculates
 * auto-hide. The selected look also needs root to be set and the suit's bar to be visible.
 */
using Draverio.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Draverio.View.Mains.MenuBars
{
    /// <summary>
    /// MenuBarTopLabel.xaml の相互作用ロジック
    /// </summary>
    public partial class MenuBarTopLabel : UserControl
    {
        /// <summary>
        /// ヘッダーのデータを 表す パルスです。
        /// </summary>
        public static readonly DependencyProperty HeaderProperty;
        /// <summary>
        /// 項目選択中かを 表す フラグです。
        /// 変更時に <see cref="OnIsSelectedChanged"/> を呼びます。
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty;

        // ----------
        // 
        // References
        // 
        // ----------
        /// <summary>
        /// ルートです。
        /// </summary>
        internal MenuBarSuit root;

        // ----------
        // 
        // Constructor
        // 
        // ----------
        static MenuBarTopLabel()
        {
            // Header's change callback does nothing; only IsSelected triggers Update when it
            // changes.
            MenuBarTopLabel.HeaderProperty = DependencyProperty.Register(
                "Header",
                typeof(object),
                typeof(MenuBarTopLabel),
                new PropertyMetadata(null, OnPropertyChanged_Header));
            MenuBarTopLabel.IsSelectedProperty = DependencyProperty.Register(
                "IsSelected",
                typeof(bool),
                typeof(MenuBarTopLabel),
                new PropertyMetadata(false, OnPropertyChanged_IsSelected));
        }
        /// <summary>
        /// <para>メニューバーの トップ ラベル UIを 表します。</para>
        /// <para>メニューバーは、メニューバーグループと <see cref="MenuBarSuit"/> で 構成されています。</para>
        /// </summary>
        public MenuBarTopLabel()
        {
            // UI初期化
            this.InitializeComponent();
            // 背景初期化
            this.InitializeBackground();
            // 編集イベント
            this.Loaded   += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
            // 最上位最適化
            WPFExtends.HighestOptimize(this, true);
        }
        /// <summary>
        /// ツリーを 指定して、
        /// <para>メニューバーの トップ ラベル UIを 表します。</para>
        /// <para>メニューバーは、メニューバーグループと <see cref="MenuBarSuit"/> で 構成されています。</para>
        /// </summary>
        public MenuBarTopLabel(MenuBarTree tree)
        {
            // UI初期化
            this.InitializeComponent();
            // 背景初期化
            this.InitializeBackground();
            // 编集イベント
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
            // 最上位最適化
            WPFExtends.HighestOptimize(this, true);
        }

        // ----------
        // 
        // Others
        // 
        // ----------
        /// <summary>
        /// ヘッダーのデータに 根ざした値です。
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
        private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// 項目選択中かを 表すフラグです。
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarTopLabel) { ((MenuBarTopLabel)d).OnIsSelectedChanged(e); }
        }
        /// <summary>
        /// この要素の OnIsSelected 値が変更されたときの動作を 定義します。
        /// </summary>
        protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }
        /// <summary>
        /// 背景を 角丸の形状で 作成し、大きさを調整させます。
        /// </summary>
        protected void InitializeBackground()
        {
            // Before the first layout ActualWidth and ActualHeight are 0, so the shape built in
            // the constructor is replaced once OnRenderSizeChanged runs.
            double width  = this.ActualWidth;
            double height = this.ActualHeight;
            // round is the corner radius, matching the Size(2, 2) arcs; over widens the tab past
            // each side, and up raises it above the top edge.
            double round  = 2;
            double over   = 2;
            double up     = 3;

            StreamGeometry stream_geometry = new StreamGeometry();
            using (StreamGeometryContext sgc = stream_geometry.Open())
            {
                // Worked trace for width 40 and height 20: start at (-2, -1), arc to (0, -3), line
                // to (40, -3), arc to (42, -1), down to (42, 18), arc out to (44, 20), down to
                // (44, 22), across to (-4, 22), up to (-4, 20), then arc to (-2, 18); the closed
                // figure returns to (-2, -1).
                sgc.BeginFigure(
                    new Point(-over, -up + round),
                    true,
                    true);
                sgc.ArcTo( // 左上
                    new Point(-over + round, -up),
                    new Size(2, 2),
                    0,
                    false,
                    SweepDirection.Clockwise,
                    true,
                    true);
                sgc.LineTo(
                    new Point(width + over - round, -up),
                    true,
                    true);
                sgc.ArcTo( // 右上
                    new Point(width + over, -up + round),
                    new Size(2, 2),
                    0,
                    false,
                    SweepDirection.Clockwise,
                    true,
                    true);
                sgc.LineTo(
                    new Point(width + over, height - round),
                    true,
                    true);
                // The bottom corners curve outward (counterclockwise), flaring the tab into a base
                // that is wider by round on each side.
                sgc.ArcTo( // 右下
                    new Point(width + over + round, height),
                    new Size(2, 2),
                    0,
                    false,
                    SweepDirection.Counterclockwise,
                    true,
                    true);
                // A 2 pixel strip below the label's height forms the base of the tab.
                sgc.LineTo(
                    new Point(width + over + round, height + 2),
                    true,
                    true);
                sgc.LineTo(
                    new Point(-over - round, height + 2),
                    true,
                    true);
                sgc.LineTo(
                    new Point(-over - round, height),
                    true,
                    true);
                sgc.ArcTo( // 左下
                    new Point(-over, height - round),
                    new Size(2, 2),
                    0,
                    false,
                    SweepDirection.Counterclockwise,
                    true,
                    true);
            }
            this.UI_Back.Data = stream_geometry;
        }
        /// <summary>
        /// 表示内容を 最適化します。
        /// </summary>
        public void Update()
        {
            // The selected look is used only while the suit's bar is visible: with auto-hide on
            // and the bar hidden, a selected label looks unselected.
            bool is_selected = this.IsSelected
                && this.root != null
                && (!this.root.IsAutoHide || this.root.IsShow);

            // The priority is keyboard focus, then selection, then hover; with none of these, no
            // stroke and no fill are drawn. The brushes are looked up by key in this control's
            // resources.
            this.UI_Back.Stroke = this.IsKeyboardFocusWithin ? (Brush)this.Resources["Resource_BorderBrush_IsFocused" ]
                                : is_selected                ? (Brush)this.Resources["Resource_BorderBrush_IsSelected"]
                                : this.IsMouseOver           ? (Brush)this.Resources["Resource_BorderBrush_IsMouseOver"]
                                :                            null;
            this.UI_Back.Fill   = this.IsKeyboardFocusWithin ? (Brush)this.Resources["Resource_Background_IsFocused" ]
                                : is_selected                ? (Brush)this.Resources["Resource_Background_IsSelected"]
                                : this.IsMouseOver           ? (Brush)this.Resources["Resource_Background_IsMouseOver"]
                                :                            null;
            // Text is black whenever the label counts as selected, even when focus decides the
            // stroke and fill; otherwise it is white.
            this.TB_0.Foreground = is_selected ? Brushes.Black : Brushes.White;
        }

        // ----------
        // 
        // Events
        // 
        // ----------
        /// <summary>
        /// 読み込んだら 表示を更新します。
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.Update();
        }
        /// <summary>
        /// 破棄するときに呼ばれます。
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 基礎UIの サイズが 変更したときに呼ばれます。
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // 背景を 更新
            this.InitializeBackground();
            // The shape depends on the size, so it is rebuilt before the look is applied again.
            this.Update();
        }
        /// <summary>
        /// マウス オーバー時に 呼び出されます。
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // IsMouseOver and IsKeyboardFocusWithin are read inside Update, so each change in
            // hover or focus reruns it.
            this.Update();
        }
        /// <summary>
        /// マウス オーバー解除時に 呼び出されます。
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            this.Update();
        }
        /// <summary>
        /// キーボード フォーカスが 作成されたときに呼ばれます。
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            this.Update();
        }
        /// <summary>
        /// キーボード フォーカスが 失われたときに呼ばれます。
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            this.Update();
        }
    }
}
