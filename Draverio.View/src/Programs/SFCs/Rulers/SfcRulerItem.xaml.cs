/*
 * A single ruler cell whose text and look follow its DataContext and the mouse. The DataContext is
 * an ISfcScanItem set by the owning ruler panel. Update shows the item's X when the cell sits in a
 * horizontal ruler panel and its Y in a vertical one, and repaints the border. A DataContext
 * change, mouse enter and mouse leave all call Update.
 */
using Draverio.Common.Programs.SFCs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.View.Programs.SFCs.Rulers
{
    // @1 标尺控件
    public partial class SfcRulerItem : UserControl
    {
        // @1-1 静态画刷
        public static readonly Brush Background_Default = new LinearGradientBrush
        {
            GradientStops = new GradientStopCollection
            {
                new GradientStop { Color = Color.FromArgb(0xff, 0xdd, 0xdd, 0xe8), Offset = 0.0 },
                new GradientStop { Color = Color.FromArgb(0xff, 0xe2, 0xe3, 0xe9), Offset = 0.5 },
                new GradientStop { Color = Color.FromArgb(0xff, 0xf6, 0xf6, 0xf6), Offset = 1.0 },
            },
            StartPoint = new Point(0.0, 0.0),
            EndPoint = new Point(0.0, 1.0),
        };
        public static readonly Brush Background_MouseOver = Brushes.White;
        public static readonly Brush Background_MouseDown = new SolidColorBrush(Color.FromArgb(0xff, 0x80, 0x80, 0x80));
        public static readonly Brush BorderBrush_Default = new SolidColorBrush(Color.FromArgb(0xff, 0x80, 0x80, 0x80));
        /// <summary>
        /// The default and pressed thicknesses mirror each other: the default is thick on the
        /// bottom-right edges, the pressed one on the top-left.
        /// </summary>
        public static readonly Thickness BorderThickness_Default = new Thickness { Left = 1.0, Top = 1.0, Right = 2.0, Bottom = 2.0 };
        public static readonly Thickness BorderThickness_MouseDown = new Thickness { Left = 2.0, Top = 2.0, Right = 1.0, Bottom = 1.0 };

        // @1-2 静态构造方法
        static SfcRulerItem()
        {
            Background_Default.Freeze();
            Background_MouseOver.Freeze();
            Background_MouseDown.Freeze();
            BorderBrush_Default.Freeze();
        }

        // @1-3 构造方法
        public SfcRulerItem()
        {
            // Update runs here before the cell has a parent, so it sets only the colours; the text
            // is filled by a later DataContext change once the cell is in a panel.
            InitializeComponent();
            Update();
        }

        // @2 核心类访问
        public ISfcScanItem Core 
        { 
            // Any DataContext that is not an ISfcScanItem, including null, reads as no Core.
            get => DataContext is ISfcScanItem ? (ISfcScanItem)DataContext : null;
            set => DataContext = value;
        }

        // @2-1 父级是否水平放置(垂直IsH为false,IsV为true)
        public bool IsH => Parent is SfcRulerHIn;

        // @2-2 是否为垂直放置(垂直IsV为true,IsH为false)
        public bool IsV => Parent is SfcRulerVIn;

        // @2-3 是否为选中状态
        public bool IsSelected => false;

        // @2-4 配置位置是否存在坐标点
        private bool iscoreexist;
        public bool IsCoreExist
        {
            get => iscoreexist;
            set => iscoreexist = value;
        }

        // @3 更新自身方法
        public void Update()
        {
            // Background priority is selected, then mouse-over, then the gradient default.
            // IsMouseOver is read at call time, which is why the enter and leave handlers call
            // Update.
            BD_Main.Background = IsSelected ? Background_MouseDown : IsMouseOver ? Background_MouseOver : Background_Default;
            BD_Main.BorderThickness = IsSelected ? BorderThickness_MouseDown : BorderThickness_Default;
            BD_Main.BorderBrush = BorderBrush_Default;
            // IsH and IsV test the logical parent, so a cell outside either ruler panel keeps
            // whatever text it already has.
            if (IsH && Core != null)
            {
                TL_Text.Text = Core.X.ToString();
            }
            if (IsV && Core != null)
            {
                TL_Text.Text = Core.Y.ToString();
            }
        }

        // @4 数据变化方法
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only DataContext changes refresh the cell here; other property changes go only to
            // the base handler.
            if(e.Property == FrameworkElement.DataContextProperty)
            {
                Update();
            }
        }

        // @5 鼠标方法
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            Update();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            Update();
        }
    }
}
