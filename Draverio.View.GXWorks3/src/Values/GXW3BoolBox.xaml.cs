/*
 * Code-behind for a popup value box that offers on and off buttons, or force on, force off and
 * force cancel buttons, for a ladder value. Setting the Val dependency property picks which button
 * set is visible from the value's base type. PlacementRectange holds the rectangle the box is
 * anchored to, and changes to it or to the box's rendered size both call UpdateLocation, which
 * places the box below or above and left- or right-aligned depending on the space left in the
 * parent. Each button click is forwarded as a public event with the box as sender.
 */
using System.Windows;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Mains.Monitor;
using System.Windows.Controls;

namespace Draverio.View.GXWorks3.Values
{
    /// <summary>
    /// ブール値用値編集ボックスを表します。
    /// </summary>
    public partial class GXW3BoolBox
    {
        /// <summary>
        /// GXW3BoolBox クラスの新しいインスタンスを初期化します。
        /// </summary>
        public GXW3BoolBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 値ビューポートを取得、又は設定します。
        /// </summary>
        public ILadVal Val
        {
            get { return (ILadVal)GetValue(ValProperty); }
            set { SetValue(ValProperty, value); }
        }

        /// <summary>
        /// <see cref="P:ValProperty"/> 依存関係プロパティを表します。
        /// </summary>
        public static readonly DependencyProperty ValProperty =
            DependencyProperty.Register("Val", typeof(ILadVal), typeof(GXW3BoolBox),
                                        new PropertyMetadata(null, OnPropertyChanged_Val));

        private static void OnPropertyChanged_Val(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback forwards to the instance method so subclasses can override the
            // reaction.
            if (d is GXW3BoolBox) ((GXW3BoolBox)d).OnValChanged(e);
        }

        /// <summary>
        /// <see cref="E:Val"/> プロパティが変更されるときに呼び出されます。
        /// </summary>
        /// <param name="e"><see cref="P:Val"/> プロパティ変更時のイベント引数。</param>
        protected virtual void OnValChanged(DependencyPropertyChangedEventArgs e)
        {
            // Clearing Val leaves the buttons as they were last set.
            if (Val == null) return;

            // If Store or Bas is null the comparison is false, so the plain on and off buttons are
            // shown.
            if (Val.Store?.Bas?.E == Enum_IValBaseType.BOOL_VAR || Val.Store?.Bas?.E == Enum_IValBaseType.BOOL_VDB)
            {
                BN_On.Visibility = Visibility.Collapsed;
                BN_Off.Visibility = Visibility.Collapsed;
                BN_ForceOn.Visibility = Visibility.Visible;
                BN_ForceOff.Visibility = Visibility.Visible;
                BN_ForceCancel.Visibility = Visibility.Visible;
            }
            else
            {
                BN_On.Visibility = Visibility.Visible;
                BN_Off.Visibility = Visibility.Visible;
                BN_ForceOn.Visibility = Visibility.Collapsed;
                BN_ForceOff.Visibility = Visibility.Collapsed;
                BN_ForceCancel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// ボックス配置矩形を取得、又は設定します。
        /// </summary>
        public Rect PlacementRectange
        {
            get { return (Rect)GetValue(PlacementRectangeProperty); }
            set { SetValue(PlacementRectangeProperty, value); }
        }

        /// <summary>
        /// <see cref="P:PlacementRectangeProperty"/> 依存関係プロパティを表します。
        /// </summary>
        public static readonly DependencyProperty PlacementRectangeProperty =
            DependencyProperty.Register("PlacementRectange", typeof(Rect), typeof(GXW3BoolBox),
                                        new PropertyMetadata(new Rect(), OnPropertyChanged_PlacementRectange));

        private static void OnPropertyChanged_PlacementRectange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3BoolBox) ((GXW3BoolBox)d).OnPlacementRectangeChanged(e);
        }

        /// <summary>
        /// <see cref="E:PlacementRectange"/> プロパティが変更されるときに呼び出されます。
        /// </summary>
        /// <param name="e"><see cref="M:PlacementRectange"/> プロパティ変更時のイベント引数。</param>
        protected virtual void OnPlacementRectangeChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateLocation();
        }

        /// <summary>
        /// ボックス配置位置を更新します。
        /// </summary>
        public void UpdateLocation()
        {
            // Without a FrameworkElement parent, including no parent at all, the box goes at the
            // rectangle's bottom-left corner, since there is no size to measure against.
            if (!(Parent is FrameworkElement))
            {
                Canvas.SetLeft(this, PlacementRectange.Left);
                Canvas.SetTop(this, PlacementRectange.Bottom);
            }
            else
            {
                FrameworkElement canvas = (FrameworkElement)Parent;

                double wr = canvas.ActualWidth - PlacementRectange.Left;
                double hb = canvas.ActualHeight - PlacementRectange.Bottom;

                // With at least 400 pixels right of the rectangle's left edge the box aligns left;
                // on a 1000-wide parent with Left = 700 the space is 300, so the box's right edge
                // is aligned with the rectangle's right edge instead.
                if (wr >= 400)
                {
                    Canvas.SetLeft(this, PlacementRectange.Left);
                }
                else
                {
                    Canvas.SetLeft(this, PlacementRectange.Right - ActualWidth);
                }

                // With less than 320 pixels below the rectangle, the box is placed so its bottom
                // touches the rectangle's top.
                if (hb >= 320)
                {
                    Canvas.SetTop(this, PlacementRectange.Bottom);
                }
                else
                {
                    Canvas.SetTop(this, PlacementRectange.Top - ActualHeight);
                }
            }
        }

        /// <summary>
        /// ON ボタンがクリックされたときに発生します。
        /// </summary>
        public event RoutedEventHandler On;

        /// <summary>
        /// OFF ボタンがクリックされたときに発生します。
        /// </summary>
        public event RoutedEventHandler Off;

        /// <summary>
        /// 強制 ON ボタンがクリックされたときに発生します。
        /// </summary>
        public event RoutedEventHandler ForceOn;

        /// <summary>
        /// 強制 OFF ボタンがクリックされたときに発生します。
        /// </summary>
        public event RoutedEventHandler ForceOff;

        /// <summary>
        /// 強制解除ボタンがクリックされたときに発生します。
        /// </summary>
        public event RoutedEventHandler ForceCancel;

        private void BN_On_Click(object sender, RoutedEventArgs e)
        {
            // With no subscribers the click does nothing; the original event arguments are passed
            // on with the box as sender.
            if (On != null) On(this, e);
        }

        private void BN_Off_Click(object sender, RoutedEventArgs e)
        {
            if (Off != null) Off(this, e);
        }

        private void BN_ForceOn_Click(object sender, RoutedEventArgs e)
        {
            if (ForceOn != null) ForceOn(this, e);
        }

        private void BN_ForceOff_Click(object sender, RoutedEventArgs e)
        {
            if (ForceOff != null) ForceOff(this, e);
        }

        private void BN_ForceCancel_Click(object sender, RoutedEventArgs e)
        {
            if (ForceCancel != null) ForceCancel(this, e);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // UpdateLocation uses ActualWidth and ActualHeight, so placement is redone whenever
            // the rendered size changes.
            UpdateLocation();
        }
    }
}
