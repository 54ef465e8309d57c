/*
 * Shows a notice box for a ladder-diagram location. LadSpotBoardRect colours its outer and title
 * areas by the state of a bound LadSpotBoardCore, shows its title and message, and offers tool
 * buttons whose visibility depends on that state. LadSpotBoardRectPosition only carries a Point
 * through the ILadSpotBoardRectPosition interface. Setting Core re-runs Update, and a click on any
 * tool button is raised from the box as ToolClick, carrying the button's kind. Each
 * LadSpotBoardToolButton takes its caption from a resource keyed by its kind.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Programs.Ladders.SpotBoards;

namespace Draverio.View.Programs.Ladders.SpotBoards
{
    /// <summary>
    /// 矩形位置
    /// </summary>
    public class LadSpotBoardRectPosition : ILadSpotBoardRectPosition
    {
        /// <summary>
        /// 矩形位置
        /// </summary>
        private Point p;

        /// <summary>
        /// 矩形位置
        /// </summary>
        /// <param name="_p">位置</param>
        public LadSpotBoardRectPosition(Point _p)
        {
            p = _p;
        }

        /// <summary>
        /// 矩形位置
        /// </summary>
        public Point P
        {
            get
            {
                return p;
            }
        }
    }

    /// <summary>
    /// 回路图位置通知的矩形
    /// </summary>
    public partial class LadSpotBoardRect : UserControl
    {
        /// <summary>
        /// 边框画刷
        /// </summary>
        public static readonly Brush Brush_Margin = new SolidColorBrush(Color.FromArgb(0x80, 0xF0, 0xF0, 0xF0));

        /// <summary>
        /// 外画刷
        /// </summary>
        public static readonly Brush Brush_Out_Normal = new SolidColorBrush(Color.FromArgb(0xFF, 0x7B, 0xBD, 0xE3));

        /// <summary>
        /// 外画刷
        /// </summary>
        public static readonly Brush Brush_Out_Error = new SolidColorBrush(Color.FromArgb(0xFF, 0xE3, 0x8A, 0x7B));

        /// <summary>
        /// 标题画刷
        /// </summary>
        public static readonly Brush Brush_Title_Normal = new LinearGradientBrush(new GradientStopCollection()
        {
            new GradientStop(Color.FromArgb(0xFF, 0x35, 0xA5, 0xCE), 0),
            new GradientStop(Color.FromArgb(0xFF, 0x7B, 0xBD, 0xE3), 1),
        })
        {
            // A vertical gradient from top to bottom whose bottom stop has the same colour as
            // Brush_Out_Normal, so the title's lower edge blends into the outer area.
            StartPoint = new Point(0, 0), EndPoint = new Point(0, 1)
        };

        /// <summary>
        /// 标题画刷
        /// </summary>
        public static readonly Brush Brush_Title_Error = new LinearGradientBrush(new GradientStopCollection()
        {
            new GradientStop(Color.FromArgb(0xFF, 0xCF, 0x4A, 0x36), 0),
            new GradientStop(Color.FromArgb(0xFF, 0xE3, 0x8A, 0x7B), 1),
        })
        {
            // Same layout as the normal title brush; its bottom stop has the same colour as
            // Brush_Out_Error.
            StartPoint = new Point(0, 0),
            EndPoint = new Point(0, 1)
        };

        /// <summary>
        /// 静态构造
        /// </summary>
        static LadSpotBoardRect()
        {
            // 内核依赖属性
            CoreProperty = DependencyProperty.Register(nameof(Core), typeof(LadSpotBoardCore), typeof(LadSpotBoardRect), new PropertyMetadata(null, OnPropertyChanged_Core));

            // CoreProperty is registered in this body rather than in a field initializer. The
            // brush initializers have already run at this point, so all five brushes can be frozen
            // and shared across instances.
            Brush_Margin.Freeze();
            Brush_Out_Normal.Freeze();
            Brush_Out_Error.Freeze();
            Brush_Title_Normal.Freeze();
            Brush_Title_Error.Freeze();
        }

        #region Initialize
        /// <summary>
        /// ToolButtons
        /// </summary>
        private List<LadSpotBoardToolButton> btns;    //!< ToolButtons

        /// <summary>
        /// 回路图位置通知的矩形
        /// </summary>
        public LadSpotBoardRect()
        {
            // 组件
            this.btns = new List<LadSpotBoardToolButton>();

            // 组件初始化
            InitializeComponent();

            // 工具栏初始化
            InitializeToolButtons();

            // 更新
            Update();
        }
        #endregion

        #region Class (Dependency) Properties & Events
        /// <summary>
        /// 内核
        /// </summary>
        public LadSpotBoardCore Core
        {
            get
            {
                return (LadSpotBoardCore)GetValue(CoreProperty);
            }
            set
            {
                SetValue(CoreProperty, value);
            }
        }
        /// <summary>
        /// 内核
        /// </summary>
        public static readonly DependencyProperty CoreProperty;
        /// <summary>
        /// 内核
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadSpotBoardRect) ((LadSpotBoardRect)d).OnCoreChanged(e);
        }
        /// <summary>
        /// 内核
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Update also runs from the constructor after InitializeComponent, which must come
            // first because Update writes to the named parts (BD_Margin, BD_Out, BD_Title,
            // TL_Title, TL_Message) that InitializeComponent creates.
            Update();
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // 颜色画刷
            Brush Bo = Brush_Out_Normal;
            Brush Bt = Brush_Title_Normal;

            // 确定状态
            if (Core != null && (Core.E == Enum_LadSpotBoardCore.Error || Core.E == Enum_LadSpotBoardCore.Exception))
            {
                // Only the Error and Exception states turn the outer and title areas red.
                // Every other state, and a null Core, keeps the blue brushes.
                Bo = Brush_Out_Error;
                Bt = Brush_Title_Error;
            }

            // 更新
            BD_Margin.BorderBrush = Brush_Margin;
            // The margin, outer and title borders are restyled on every call, though only the two
            // state brushes vary.
            BD_Margin.BorderThickness = new Thickness(0.75d);
            BD_Margin.Background = null;
            BD_Out.Background = Bo;
            BD_Out.BorderThickness = new Thickness(0d);
            BD_Title.Background = Bt;
            BD_Title.BorderThickness = new Thickness(0d);
            // With a null Core, the title, message and button visibility keep whatever an earlier
            // Core set.
            if (Core != null)
            {
                TL_Title.Text = Core.Title;
                TL_Message.Text = Core.Message;
                foreach (LadSpotBoardToolButton btn in btns)
                {
                    // A button whose E matches no case keeps its current Visibility.
                    switch (btn.E)
                    {
                        case Enum_LadSpotBoardToolButton.FindPrevious:
                        case Enum_LadSpotBoardToolButton.FindNext:
                            // Find buttons show in the Find, Replace and Pause states. For
                            // example, in Pause the Find, Resume and Step buttons are visible
                            // together, while Replace, ReplaceAll and Stop stay hidden.
                            btn.Visibility = (Core.E == Enum_LadSpotBoardCore.Find || Core.E == Enum_LadSpotBoardCore.Replace || Core.E == Enum_LadSpotBoardCore.Pause) ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case Enum_LadSpotBoardToolButton.Replace:
                        case Enum_LadSpotBoardToolButton.ReplaceAll:
                            btn.Visibility = Core.E == Enum_LadSpotBoardCore.Replace ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case Enum_LadSpotBoardToolButton.Resume:
                        case Enum_LadSpotBoardToolButton.StepFace:
                        case Enum_LadSpotBoardToolButton.StepOne:
                            btn.Visibility = Core.E == Enum_LadSpotBoardCore.Pause ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case Enum_LadSpotBoardToolButton.Stop:
                            // Stop appears only in Exception; Error, though also drawn red, shows
                            // none of the listed buttons.
                            btn.Visibility = Core.E == Enum_LadSpotBoardCore.Exception ? Visibility.Visible : Visibility.Collapsed;
                            break;
                    }
                }
            }
        }
        #endregion

        #region ToolButtons
        /// <summary>
        /// 初始化工具按钮
        /// </summary>
        private void InitializeToolButtons()
        {
            // Buttons are created in the order Enum.GetValues returns, and that order is the
            // left-to-right order in SP_Tool. None gets no button.
            foreach (Enum_LadSpotBoardToolButton e in Enum.GetValues(typeof(Enum_LadSpotBoardToolButton)))
            {
                if (e == Enum_LadSpotBoardToolButton.None) continue;

                // 设置回路按钮
                LadSpotBoardToolButton btn = new LadSpotBoardToolButton()
                {
                    E = e
                };

                // 绑定事件
                btn.Click += OnToolButtonClick;

                // 添加
                btns.Add(btn);
                // btns holds the same buttons, so Update can set their visibility without walking
                // SP_Tool's children.
                SP_Tool.Children.Add(btn);
            }
        }

        /// <summary>
        /// 工具点击事件
        /// </summary>
        public event LadSpotBoardToolButtonClickEventHandler ToolClick;
        /// <summary>
        /// 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnToolButtonClick(object sender, RoutedEventArgs e)
        {
            // Only tool buttons are wired to this handler, so this check only guards the cast.
            if (!(sender is LadSpotBoardToolButton)) return;
            // ToolClick is raised with this box as the sender, not the button; the pressed
            // button's kind travels in the event args.
            LadSpotBoardToolButtonClickEventArgs newe = new LadSpotBoardToolButtonClickEventArgs(((LadSpotBoardToolButton)sender).E);

            // 点击事件
            ToolClick?.Invoke(this, newe);
        }
        #endregion
    }

    /// <summary>
    /// 工具按钮
    /// </summary>
    public class LadSpotBoardToolButton : MButton
    {
        /// <summary>
        /// 工具按钮
        /// </summary>
        public LadSpotBoardToolButton() : base()
        {
            // Every tool button is at least 80 wide and exactly 23 high, whatever its caption
            // length.
            MinWidth = 80d;
            Height = 23d;
        }

        // 扩充依赖属性
        /// <summary>
        /// 样式
        /// </summary>
        public static readonly DependencyProperty EProperty =
            DependencyProperty.Register(nameof(E), typeof(Enum_LadSpotBoardToolButton), typeof(LadSpotBoardToolButton), new PropertyMetadata(Enum_LadSpotBoardToolButton.None, OnPropertyChanged_E));

        /// <summary>
        /// 样式
        /// </summary>
        public Enum_LadSpotBoardToolButton E
        {
            get
            {
                return (Enum_LadSpotBoardToolButton)GetValue(EProperty);
            }
            set
            {
                SetValue(EProperty, value);
            }
        }
        /// <summary>
        /// 样式
        /// </summary>
        private static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadSpotBoardToolButton) ((LadSpotBoardToolButton)d).OnEChanged(e);
        }
        /// <summary>
        /// 样式
        /// </summary>
        protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
        {
            // 绑定文本
            ResourceExtension re = new ResourceExtension($"LadSpotBoardToolButton_{E}");
            // The caption comes from a resource keyed by the enum name; for example, E = FindNext
            // reads key LadSpotBoardToolButton_FindNext. The binding reads the extension's Value
            // property one way.
            Binding bindexsIN = new Binding(nameof(re.Value))
            {
                Source = re,
                Mode = BindingMode.OneWay
            };
            // Each change of E builds a new extension and binding, replacing the previous Content
            // binding. Because the callback runs only on a change, a button left at None never
            // gets a caption.
            BindingOperations.SetBinding(this, ContentControl.ContentProperty, bindexsIN);
        }
    }
}
