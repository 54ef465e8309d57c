/*
 * Implements one action tile on the startup page: a pill-shaped control whose icon, header and
 * message are chosen by the E property, with a circular hit area at one end that IsLeftToRight can
 * mirror. Each dependency property callback forwards to a virtual instance method, which calls
 * UpdateBase, UpdateIsLeftToRight or the fade clip logic. Those update methods return early until
 * OnApplyTemplate has looked up the named template parts and set istemplateapplied, so
 * OnApplyTemplate runs them once to catch up. Becoming visible animates FadeValue from 0 to 1,
 * which drives both Opacity and a growing pie-wedge clip. Mouse handlers on the inner ellipse
 * refresh a highlight overlay and raise Click on left-button release.
 */
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace Draverio.View.Mains.Startup
{
    /// <summary>
    /// StartupGroupBox.xaml 的交互逻辑
    /// </summary>
    public partial class StartupGroupBox : UserControl
    {
        // ---- Limited data.
        public static Brush Light_MouseOver = new SolidColorBrush(Color.FromArgb(64, 255, 255, 255));
        /// <summary>
        /// Shared by every instance as the EL_0_Li fill: a translucent white overlay for hover and
        /// a translucent black one for a pressed button, both at alpha 64 of 255.
        /// </summary>
        public static Brush Light_MouseDown = new SolidColorBrush(Color.FromArgb(64, 0, 0, 0));
        /// <summary>
        /// Selects which action the tile shows; the default None matches no case in UpdateBase's
        /// switch.
        /// </summary>
        public static readonly DependencyProperty EProperty = DependencyProperty.Register(
            nameof(E), typeof(Enum_StartupGroupBox), typeof(StartupGroupBox),
            new PropertyMetadata(Enum_StartupGroupBox.None, OnPropertyChanged_E));
        /// <summary>
        /// True places the circle and icon in the left column and the text in the right one; false
        /// swaps them.
        /// </summary>
        public static readonly DependencyProperty IsLeftToRightProperty = DependencyProperty.Register(
            nameof(IsLeftToRight), typeof(Boolean), typeof(StartupGroupBox),
            new PropertyMetadata(true, OnPropertyChanged_IsLeftToRight));
        public static readonly DependencyProperty ThemeBrushProperty = DependencyProperty.Register(
            nameof(ThemeBrush), typeof(Brush), typeof(StartupGroupBox),
            new PropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 128, 128, 192)), OnPropertyChanged_ThemeBrush));
        /// <summary>
        /// Animated from 0 to 1 when the control becomes visible; values at or above 0.99 remove
        /// the clip entirely.
        /// </summary>
        public static readonly DependencyProperty FadeValueProperty = DependencyProperty.Register(
            nameof(FadeValue), typeof(Double), typeof(StartupGroupBox),
            new PropertyMetadata(0.0, OnPropertyChanged_FadeValue));

        /// <summary>
        /// Freezing makes the shared static brushes immutable, so one instance can be used by all
        /// tiles and across threads.
        /// </summary>
        static StartupGroupBox()
        {
            Light_MouseOver.Freeze();
            Light_MouseDown.Freeze();
        }

        public StartupGroupBox()
        {
            InitializeComponent();
        }

        //  ---- 属性
        public Enum_StartupGroupBox E
        {
            get { return (Enum_StartupGroupBox)GetValue(EProperty); }
            set { SetValue(EProperty, value); }
        }
        /// <summary>
        /// Each static callback checks the sender type and hands the change to the matching virtual
        /// instance method, so subclasses can override the reaction.
        /// </summary>
        static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StartupGroupBox)
                ((StartupGroupBox)d).OnEChanged(e);
        }
        protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateBase();
        }
        public Boolean IsLeftToRight
        {
            get { return (Boolean)GetValue(IsLeftToRightProperty); }
            set { SetValue(IsLeftToRightProperty, value); }
        }
        static void OnPropertyChanged_IsLeftToRight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StartupGroupBox)
                ((StartupGroupBox)d).OnIsLeftToRightChanged(e);
        }
        protected virtual void OnIsLeftToRightChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateIsLeftToRight();
        }
        public Brush ThemeBrush
        {
            get { return (Brush)GetValue(ThemeBrushProperty); }
            set { SetValue(ThemeBrushProperty, value); }
        }
        static void OnPropertyChanged_ThemeBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StartupGroupBox)
                ((StartupGroupBox)d).OnThemeBrushChanged(e);
        }
        protected virtual void OnThemeBrushChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        public Double FadeValue
        {
            get { return (Double)GetValue(FadeValueProperty); }
            set { SetValue(FadeValueProperty, value); }
        }
        static void OnPropertyChanged_FadeValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StartupGroupBox)
                ((StartupGroupBox)d).OnFadeValueChanged(e);
        }
        /// <summary>
        /// Builds a closed pie wedge about the control's center, spanning FadeValue of a full turn,
        /// and uses it as Clip, so the tile sweeps into view as the value grows.
        /// </summary>
        protected virtual void OnFadeValueChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Opacity = FadeValue;

            // As FadeValue nears 1 the arc's end point comes back to its start point, so the clip
            // is dropped here and the control is shown whole.
            if (FadeValue >= 0.99)
            {
                Clip = null;
            }
            else
            {
                double w = this.ActualWidth;
                double h = this.ActualHeight;

                // Wedge angle in radians; for example FadeValue 0.25 gives th = π/2, sin 1, cos 0,
                // so the arc ends at (w/2, h/2 - 1.5w), straight above the center, a quarter
                // wedge.
                double th = FadeValue * Math.PI * 2.0;
                double sth = Math.Sin(th);
                double cth = Math.Cos(th);
                // The radius is 1.5 times the width, so the start point (-w, h/2) or (2w, h/2)
                // lies exactly r from the center at (w/2, h/2).
                double r = w * 1.5;

                StreamGeometry g = new StreamGeometry();
                using (StreamGeometryContext ctx = g.Open())
                {
                    // The figure starts at the center and is filled and closed, so the line, the
                    // arc and the implicit closing edge back to the center form the wedge.
                    ctx.BeginFigure(new Point(w / 2.0, h / 2.0), true, true);
                    if (IsLeftToRight)
                    {
                        ctx.LineTo(new Point(-w, h / 2.0), true, true);
                        // At th = 0 the end point equals the start point (-w, h/2); as th grows,
                        // the end point rises and then circles clockwise. The large-arc flag turns
                        // on from half a turn, which keeps the arc on the swept side.
                        ctx.ArcTo(new Point(w / 2.0 - cth * r, h / 2.0 - sth * r), new Size(r, r), 0.0, FadeValue >= 0.5, SweepDirection.Clockwise, true, true);
                    }
                    else
                    {
                        // Mirror of the left-to-right case: the wedge starts at the right, 1.5w
                        // from the center, and sweeps counterclockwise with the x offset sign
                        // flipped.
                        ctx.LineTo(new Point(w * 2.0, h / 2.0), true, true);
                        ctx.ArcTo(new Point(w / 2.0 + cth * r, h / 2.0 - sth * r), new Size(r, r), 0.0, FadeValue >= 0.5, SweepDirection.Counterclockwise, true, true);

                    }
                }

                this.Clip = g;
            }
        }
        //  ---- 元素
        //  ---- 样式
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Each part is looked up by name and kept only if it has the expected type; a part
            // that is absent or of another type leaves its field null.
            DependencyObject dp = null;

            if ((dp = GetTemplateChild("PART_RD_0")) is RowDefinition)
                rd_0 = (RowDefinition)dp;
            if ((dp = GetTemplateChild("PART_RD_1")) is RowDefinition)
                rd_1 = (RowDefinition)dp;
            if ((dp = GetTemplateChild("PART_CD_0")) is ColumnDefinition)
                cd_0 = (ColumnDefinition)dp;
            if ((dp = GetTemplateChild("PART_CD_1")) is ColumnDefinition)
                cd_1 = (ColumnDefinition)dp;

            if ((dp = GetTemplateChild("PART_BD_0")) is Border)
                bd_0 = (Border)dp;
            if ((dp = GetTemplateChild("PART_BD_0_In")) is Border)
                bd_0_in = (Border)dp;
            if ((dp = GetTemplateChild("PART_EL_0")) is Ellipse)
                el_0 = (Ellipse)dp;
            if ((dp = GetTemplateChild("PART_EL_0_In")) is Ellipse)
                el_0_in = (Ellipse)dp;
            if ((dp = GetTemplateChild("PART_EL_0_Li")) is Ellipse)
                el_0_li = (Ellipse)dp;
            if ((dp = GetTemplateChild("PART_TB_Header")) is TextBlock)
                tb_header = (TextBlock)dp;
            if ((dp = GetTemplateChild("PART_TB_Message")) is TextBlock)
                tb_message = (TextBlock)dp;
            if ((dp = GetTemplateChild("PART_SP_Content")) is StackPanel)
                sp_content = (StackPanel)dp;
            if ((dp = GetTemplateChild("PART_IM_Icon")) is Image)
                im_icon = (Image)dp;

            // The flag must be set before the update calls, which otherwise return at once;
            // property changes made before the template existed, such as E set in StartupView's
            // constructor, are applied here.
            istemplateapplied = true;
            UpdateBase();
            UpdateButton();
            UpdateIsLeftToRight();
        }
        //  ---- 样式 - 元素
        private Boolean istemplateapplied;
        /// <summary>
        /// A specific <see cref="RowDefinition"/> part use in <see cref="StartupGroupBox"/>.
        /// </summary>
        internal RowDefinition RD_0
        {
            get { return rd_0; }
        }
        private RowDefinition rd_0;
        /// <summary>
        /// A specific <see cref="RowDefinition"/> part use in <see cref="StartupGroupBox"/>.
        /// </summary>
        internal RowDefinition RD_1
        {
            get { return rd_1; }
        }
        private RowDefinition rd_1;
        /// <summary>
        /// A specific <see cref="ColumnDefinition"/> part use in <see cref="StartupGroupBox"/>.
        /// </summary>
        internal ColumnDefinition CD_0
        {
            get { return cd_0; }
        }
        private ColumnDefinition cd_0;
        /// <summary>
        /// A specific <see cref="ColumnDefinition"/> part use in <see cref="StartupGroupBox"/>.
        /// </summary>
        internal ColumnDefinition CD_1
        {
            get { return cd_1; }
        }
        private ColumnDefinition cd_1;
        /// <summary>
        /// A specific <see cref="Border"/> part use in <see cref="StartupGroupBox"/>.
        /// </summary>
        internal Border BD_0
        {
            get { return bd_0; }
        }
        private Border bd_0;
        /// <summary>
        /// A specific <see cref="Border"/> part use in <see cref="StartupGroupBox"/>.
        /// </summary>
        internal Border BD_0_In
        {
            get { return bd_0_in; }
        }
        private Border bd_0_in;
        /// <summary>
        /// A specific <see cref="Ellipse"/> part use in <see cref="StartupGroupBox"/>.
        /// </summary>
        internal Ellipse EL_0
        {
            get { return el_0; }
        }
        private Ellipse el_0;
        /// <summary>
        /// A specific <see cref="Ellipse"/> part use in <see cref="StartupGroupBox"/>.
        /// </summary>
        internal Ellipse EL_0_In
        {
            get { return el_0_in; }
        }
        private Ellipse el_0_in;
        /// <summary>
        /// A specific <see cref="Ellipse"/> part use in <see cref="StartupGroupBox"/>.
        /// </summary>
        internal Ellipse EL_0_Li
        {
            get { return el_0_li; }
        }
        private Ellipse el_0_li;
        /// <summary>
        /// A specific <see cref="TextBlock"/> part use in <see cref="StartupGroupBox"/>.
        /// </summary>
        internal TextBlock TB_Header
        {
            get { return tb_header; }
        }
        private TextBlock tb_header;
        /// <summary>
        /// A specific <see cref="TextBlock"/> part use in <see cref="StartupGroupBox"/>.
        /// </summary>
        internal TextBlock TB_Message
        {
            get { return tb_message; }
        }
        private TextBlock tb_message;
        /// <summary>
        /// A specific <see cref="StackPanel"/> part use in <see cref="StartupGroupBox"/>.
        /// </summary>
        internal StackPanel SP_Content
        {
            get { return sp_content; }
        }
        private StackPanel sp_content;
        /// <summary>
        /// A specific <see cref="Image"/> part use in <see cref="StartupGroupBox"/>.
        /// </summary>
        internal Image IM_Icon
        {
            get { return im_icon; }
        }
        private Image im_icon;

        //  ---- 切换按钮状态
        private void UpdateButton()
        {
            // Picks one of three overlay states from the live mouse state: pressed over the inner
            // ellipse, hovering over it, or neither, where the overlay is cleared.
            if (!istemplateapplied)
                return;

            if (EL_0_In.IsMouseOver && Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
                EL_0_Li.Fill = Light_MouseDown;
            else if (EL_0_In.IsMouseOver)
                EL_0_Li.Fill = Light_MouseOver;
            else
                EL_0_Li.Fill = null;
        }
        //  ---- 更新数据
        private void UpdateBase()
        {
            if (!istemplateapplied)
                return;
            // The three strings stay empty when E is None or any value not listed in the switch.
            String path_resource = String.Empty;
            String path_headerkey = String.Empty;
            String path_messagekey = String.Empty;

            // Each action maps to an image file under Images/Startup in this assembly and to a
            // pair of resource keys, one for the header and one for the message.
            switch (E)
            {
                case Enum_StartupGroupBox.New:
                    path_resource = "New.png";
                    path_headerkey = "Startup_New";
                    path_messagekey = "Startup_New_Message";
                    break;
                case Enum_StartupGroupBox.Open:
                    path_resource = "Open.png";
                    path_headerkey = "Startup_Open";
                    path_messagekey = "Startup_Open_Message";
                    break;
                case Enum_StartupGroupBox.Upload:
                    path_resource = "Upload.png";
                    path_headerkey = "Startup_Upload";
                    path_messagekey = "Startup_Upload_Message";
                    break;
            }

            // The pack URI loads the image from this assembly's resources; freezing it makes the
            // bitmap immutable.
            BitmapImage bitmapimage = new BitmapImage(new Uri(String.Format("pack://application:,,,/Draverio.View;component/Images/Startup/{0}", path_resource)));
            bitmapimage.Freeze();

            IM_Icon.Width = 64.0;
            IM_Icon.Height = 64.0;
            IM_Icon.Source = bitmapimage;

            TB_Header.Text = Draverio.Common.Properties.Resources.ResourceManager.GetString(path_headerkey);
            // The message resource is a format string whose {0} receives App.Name.
            TB_Message.Text = String.Format(Draverio.Common.Properties.Resources.ResourceManager.GetString(path_messagekey), App.Name);
        }
        private void UpdateIsLeftToRight()
        {
            if (!istemplateapplied)
                return;
            // The circle parts and the icon share one column and the header and content panel take
            // the other; text alignment follows the side the text is on.
            if (IsLeftToRight)
            {
                Grid.SetColumn(EL_0, 0);
                Grid.SetColumn(EL_0_In, 0);
                Grid.SetColumn(EL_0_Li, 0);
                Grid.SetColumn(TB_Header, 1);
                Grid.SetColumn(SP_Content, 1);
                Grid.SetColumn(IM_Icon, 0);

                TB_Message.HorizontalAlignment = HorizontalAlignment.Left;
                TB_Header.HorizontalAlignment = HorizontalAlignment.Left;

                // The circle column is made square by sizing it to the control's height. Before
                // the first layout ActualHeight can be 0, which is why OnRenderSizeChanged sets
                // these widths again with the new height.
                CD_0.Width = new GridLength(ActualHeight, GridUnitType.Pixel);
                CD_1.Width = new GridLength(1.0, GridUnitType.Star);
            }
            else
            {
                Grid.SetColumn(EL_0, 1);
                Grid.SetColumn(EL_0_In, 1);
                Grid.SetColumn(EL_0_Li, 1);
                Grid.SetColumn(TB_Header, 0);
                Grid.SetColumn(SP_Content, 0);
                Grid.SetColumn(IM_Icon, 1);

                TB_Message.HorizontalAlignment = HorizontalAlignment.Right;
                TB_Header.HorizontalAlignment = HorizontalAlignment.Right;

                CD_1.Width = new GridLength(ActualHeight, GridUnitType.Pixel);
                CD_0.Width = new GridLength(1.0, GridUnitType.Star);
            }
        }
        /// <summary>
        /// ResourceManager.GetString resolves against the current UI culture, so calling this after
        /// a culture change rereads the header and message texts.
        /// </summary>
        public void IvLangChanged()
        {
            UpdateBase();
        }
        //  ---- 用户代码
        public event RoutedEventHandler Click;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Starts the fade only on a hidden-to-visible transition, so the sweep replays each
            // time the tile is shown again.
            if (e.Property == IsVisibleProperty)
            {
                if (((Boolean)e.OldValue) == false 
                    && ((Boolean)e.NewValue) == true)
                {
                    // The animation runs FadeValue from 0 to 1 over 500 ms and holds its end value
                    // by default, so the clip is removed at the end.
                    DoubleAnimation da = new DoubleAnimation(
                        0.0, 1.0, new Duration(TimeSpan.FromMilliseconds(500.0)));
                    BeginAnimation(StartupGroupBox.FadeValueProperty, da);
                }
            }
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sz)
        {
            base.OnRenderSizeChanged(sz);
            // A corner radius of half the height gives both borders round ends; for example,
            // height 80 gives radius 40.
            BD_0.CornerRadius = (BD_0_In.CornerRadius = new CornerRadius(sz.NewSize.Height / 2.0));
            // Clips the inner border to a strip 28 units high along its top edge, across the full
            // width.
            BD_0_In.Clip = new RectangleGeometry(new Rect(new Size(sz.NewSize.Width, 28.0)));

            // Same widths as in UpdateIsLeftToRight, but taken from the new size because
            // ActualHeight may not be updated yet when this runs.
            if (IsLeftToRight)
            {
                CD_0.Width = new GridLength(sz.NewSize.Height, GridUnitType.Pixel);
                CD_1.Width = new GridLength(1.0, GridUnitType.Star);
            }
            else
            {
                CD_1.Width = new GridLength(sz.NewSize.Height, GridUnitType.Pixel);
                CD_0.Width = new GridLength(1.0, GridUnitType.Star);
            }
        }

        /// <summary>
        /// Enter, leave, press and release all refresh the overlay, so it follows the pointer and
        /// the left button state.
        /// </summary>
        private void EL_0_In_MouseEnter(object sender, MouseEventArgs e)
        {
            UpdateButton();
        }
        private void EL_0_In_MouseLeave(object sender, MouseEventArgs e)
        {
            UpdateButton();
        }
        private void EL_0_In_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UpdateButton();
        }
        private void EL_0_In_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UpdateButton();
            // Click is raised with the mouse event args once the left button is released over the
            // inner ellipse, after the overlay has gone back to hover.
            if (Click != null)
            {
                Click(this, e);
            }
        }
    }
}
