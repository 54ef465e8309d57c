/*
 * Shows one ladder line comment as a WPF control that is visible only when its DataContext is an
 * item holding a non-null net. Update() restyles the control from the shared static VisualStyle
 * and runs at construction, whenever the IsMouseOver property changes, and on each mouse press. It
 * uses the default brushes, then the mouse-over brushes while hovered, then the mouse-down brushes
 * while hovered with the left button pressed. The nearest GXW3LadView ancestor is cached between
 * Loaded and Unloaded.
 */
using Draverio.Common.Programs.Ladders;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// GXW3LadLineComment.xaml の相互作用ロジック
    /// </summary>
    public partial class GXW3LadLineComment : UserControl
    {
        /// <summary>
        /// 表示スタイル
        /// </summary>
        public readonly static GXW3LadLineCommentVisualStyle VisualStyle = new GXW3LadLineCommentVisualStyle();
        /// <summary>
        /// 規定の高さ
        /// </summary>
        public static double DefaultHeight = 25;

        /// <summary>
        /// Null before the first Loaded and again after Unloaded, so any use of it must allow for
        /// null.
        /// </summary>
        private GXW3LadView root;

        public GXW3LadLineComment()
        {
            InitializeComponent();
            // Applies the style at once, so the control is drawn correctly before any mouse event
            // arrives.
            Update();

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// 紐付くアイテム
        /// </summary>
        public GXW3LadLineCommentItem Item
        {
            // Read from DataContext on each access, so it yields null whenever the context is
            // missing or of another type.
            get { return DataContext as GXW3LadLineCommentItem; }
        }

        /// <summary>
        /// 更新と反映
        /// </summary>
        public void Update()
        {
            var fg = VisualStyle.ForegroundDefault;
            var bg = VisualStyle.BackgroundDefault;

            // A null style entry keeps the earlier choice: hovered, with BackgroundMouseOver set
            // and BackgroundMouseDown null, a left press still shows the mouse-over background.
            if (IsMouseOver)
            {
                if (VisualStyle.BackgroundMouseOver != null)
                {
                    bg = VisualStyle.BackgroundMouseOver;
                }
                if (VisualStyle.ForegroundMouseOver != null)
                {
                    fg = VisualStyle.ForegroundMouseOver;
                }

                if (Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
                {
                    if (VisualStyle.BackgroundMouseDown != null)
                    {
                        bg = VisualStyle.BackgroundMouseDown;
                    }
                    if (VisualStyle.ForegroundMouseDown != null)
                    {
                        fg = VisualStyle.ForegroundMouseDown;
                    }
                }
            }

            Background = bg;
            Foreground = fg;
            BorderBrush = VisualStyle.BorderBrushDefault;
            BorderThickness = new Thickness(1);
            FontSize = VisualStyle.FontSize;
            FontStyle = VisualStyle.FontStyle;
            FontWeight = VisualStyle.FontWeight;
            FontStretch = VisualStyle.FontStretch;
        }


        /// <summary>
        /// ロードされた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Looked up again on every Loaded, because WPF can unload and reload the same control.
            root = this.FindAncestor<GXW3LadView>();
        }
        /// <summary>
        /// アンロードされた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            root = null;
        }


        /// <summary>
        /// プロパティが変わった時
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == DataContextProperty)//コンテキスト
            {
                // Hidden rather than Collapsed keeps the control's layout space, so an empty
                // comment still takes up its row.
                if (Item?.Net == null)
                {
                    Visibility = Visibility.Hidden;
                }
                else
                {
                    Visibility = Visibility.Visible;
                }
            }
            if (e.Property == IsMouseOverProperty)//マウスがのっている
            {
                // Also runs when the pointer leaves, which restores the default brushes.
                Update();
            }
        }
        /// <summary>
        /// マウスが押された時
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // The pointer is already over the control at a press, so no IsMouseOver change occurs;
            // this call is what applies the mouse-down brushes.
            Update();
        }

    }
}
