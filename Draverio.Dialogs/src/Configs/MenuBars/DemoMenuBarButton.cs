/*
 * A WPF menu-bar button that mirrors one DemoMenuBarTree node and repaints itself from a computed
 * Status value. Assigning Tree hooks the node's events, copies its Name and Command into Header
 * and Command, and calls Update. Update turns enabled state, keyboard focus, mouse position and
 * the left button into a Status, and the Status callback paints the borders and header text from
 * static brushes. Those brushes are shared by every instance; ApplyColor and ApplyConfig replace
 * them from App.RS and App.FS. When the node has children, clicking the lower area or pressing
 * Enter opens a submenu through the enclosing DemoMenuBarSuit.
 */
#pragma warning disable IDE1006 // 命名样式

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Commands;
using Draverio.Common.UI.Fonts;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
#pragma warning restore IDE1006 // 命名样式

namespace Draverio.Dialogs.Configs.MenuBars
{
  /// <summary>
  /// 菜单条按钮样式
  /// </summary>
  public partial class DemoMenuBarButton : UserControl
  {
    /// <summary>
    /// 切换状态下的边框颜色
    /// </summary>
    public static Brush BorderBrush_ToggleDown;

    /// <summary>
    /// 切换状态下的背景
    /// </summary>
    public static Brush Background_ToggleDown;

    /// <summary>
    /// 状态悬停的边框颜色
    /// </summary>
    public static Brush BorderBrush_MouseOver;

    /// <summary>
    /// 状态悬停的背景
    /// </summary>
    public static Brush Background_MouseOver;

    /// <summary>
    /// 状态悬停的光照
    /// </summary>
    public static Brush Light_MouseOver;

    /// <summary>
    /// 状态按下的边框颜色
    /// </summary>
    public static Brush BorderBrush_MouseDown;

    /// <summary>
    /// 状态按下的背景颜色
    /// </summary>
    public static Brush Background_MouseDown;

    /// <summary>
    /// 状态按下的光照
    /// </summary>
    public static Brush Light_MouseDown;

    /// <summary>
    /// 默认状态的文本颜色
    /// </summary>
    public static Brush Foreground_Default;

    /// <summary>
    /// 状态悬停的文本颜色
    /// </summary>
    public static Brush Foreground_MouseOver;

    /// <summary>
    /// 状态按下的文本颜色
    /// </summary>
    public static Brush Foreground_MouseDown;

    /// <summary>
    /// DPO: 指定菜单条树阶层属性
    /// </summary>
    public static readonly DependencyProperty TreeProperty;

    /// <summary>
    /// DPO: 指定命令
    /// </summary>
    public static readonly DependencyProperty CommandProperty;

    /// <summary>
    /// DPO: 指定图标
    /// </summary>
    public static readonly DependencyProperty IconProperty;

    /// <summary>
    /// DPO: 指定标题
    /// </summary>
    public static readonly DependencyProperty HeaderProperty;

    /// <summary>
    /// DPO: 指定状态
    /// </summary>
    public static readonly DependencyProperty StatusProperty;

    /// <summary>
    /// DPO: 指定是否选中
    /// </summary>
    public static readonly DependencyProperty IsCheckedProperty;

    /// <summary>
    /// DPO: 设定是否正在移除
    /// </summary>
    public static readonly DependencyProperty IsRemovingProperty;

    /// <summary>
    /// 静态构造函数
    /// </summary>
    static DemoMenuBarButton()
    {
      // Built-in brush defaults, used until ApplyColor or ApplyConfig replace them; all of them
      // are frozen at the end of this constructor.
      BorderBrush_ToggleDown = new SolidColorBrush(Color.FromArgb(160, 64, 64, 64));
      Background_ToggleDown = new SolidColorBrush(Color.FromArgb(64, 99, 97, 46));
      // StartPoint (0,0) to EndPoint (0,1) makes the gradient run from top to bottom, so the five
      // stops are horizontal bands.
      BorderBrush_MouseOver = new LinearGradientBrush(new GradientStopCollection
      {
        new GradientStop(Color.FromArgb(255, 221, 207, 155), 0),
        new GradientStop(Color.FromArgb(255, 207, 187, 137), 0.25),
        new GradientStop(Color.FromArgb(255, 193, 168, 119), 0.5),
        new GradientStop(Color.FromArgb(255, 197, 176, 128), 0.75),
        new GradientStop(Color.FromArgb(255, 221, 215, 188), 1),
      })
      {
        StartPoint = new Point(0, 0),
        EndPoint = new Point(0, 1),
      };
      // Two stops share offset 0.35, which gives a hard edge: a soft top band over the upper 35%
      // and a separate band below it.
      Background_MouseOver = new LinearGradientBrush(new GradientStopCollection
      {
        new GradientStop(Color.FromArgb(255, 255, 252, 219), 0),
        new GradientStop(Color.FromArgb(255, 255, 231, 144), 0.35),
        new GradientStop(Color.FromArgb(255, 255, 215, 80), 0.35),
        new GradientStop(Color.FromArgb(255, 255, 226, 130), 1),
      })
      {
        StartPoint = new Point(0, 0),
        EndPoint = new Point(0, 1),
      };
      // With the default relative mapping and centre, RadiusX 1 and RadiusY 2 stretch the glow
      // vertically, and it fades to alpha 0 at 60% of the radius.
      Light_MouseOver = new RadialGradientBrush(new GradientStopCollection
      {
        new GradientStop(Color.FromArgb(96, 240, 240, 240), 0),
        new GradientStop(Color.FromArgb(0, 240, 240, 240), 0.6),
      })
      {
        RadiusX = 1,
        RadiusY = 2,
      };
      // The same RGB goes from alpha 255 at the top to alpha 0 at the bottom, so the pressed
      // border fades out downward.
      BorderBrush_MouseDown = new LinearGradientBrush(new GradientStopCollection
      {
        new GradientStop(Color.FromArgb(255, 139, 118, 84), 0),
        new GradientStop(Color.FromArgb(0, 139, 118, 84), 1),
      })
      {
        StartPoint = new Point(0, 0),
        EndPoint = new Point(0, 1),
      };
      Background_MouseDown = new LinearGradientBrush(new GradientStopCollection
      {
        new GradientStop(Color.FromArgb(255, 177, 144, 93), 0),
        new GradientStop(Color.FromArgb(255, 238, 180, 105), 0.08),
        new GradientStop(Color.FromArgb(255, 254, 180, 107), 0.15),
        new GradientStop(Color.FromArgb(255, 253, 165, 097), 0.35),
        new GradientStop(Color.FromArgb(255, 252, 145, 061), 0.35),
        new GradientStop(Color.FromArgb(255, 248, 180, 095), 1),
      })
      {
        StartPoint = new Point(0, 0),
        EndPoint = new Point(0, 1),
      };
      Light_MouseDown = new RadialGradientBrush(new GradientStopCollection
      {
        new GradientStop(Color.FromArgb(96, 240, 240, 240), 0),
        new GradientStop(Color.FromArgb(0, 240, 240, 240), 0.6),
      })
      {
        RadiusX = 1,
        RadiusY = 2,
      };

      // All three text colours start out the same and only differ once ApplyConfig reads font
      // settings.
      Foreground_Default = Brushes.Black;
      Foreground_MouseOver = Brushes.Black;
      Foreground_MouseDown = Brushes.Black;

      // Every callback except IsRemoving's goes through a static method that casts the sender and
      // calls a protected virtual instance method, so subclasses can override the reaction.
      TreeProperty = DependencyProperty.Register(nameof(Tree), typeof(DemoMenuBarTree), typeof(DemoMenuBarButton), new PropertyMetadata(null, OnPropertyChanged_Tree));
      CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(DemoMenuBarButton), new PropertyMetadata(null, OnPropertyChanged_Command));
      IconProperty = DependencyProperty.Register(nameof(Icon), typeof(ImageSource), typeof(DemoMenuBarButton), new PropertyMetadata(null, OnPropertyChanged_Icon));
      HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(DemoMenuBarButton), new PropertyMetadata(null, OnPropertyChanged_Header));
      StatusProperty = DependencyProperty.Register(nameof(Status), typeof(Enum_DemoMenuBarButtonStatus), typeof(DemoMenuBarButton), new PropertyMetadata(Enum_DemoMenuBarButtonStatus.Default, OnPropertyChanged_Status));
      IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool), typeof(DemoMenuBarButton), new PropertyMetadata(false, OnPropertyChanged_IsChecked));
      // IsRemoving has no change callback; setting it only stores the value for bindings or other
      // readers.
      IsRemovingProperty = DependencyProperty.Register(nameof(IsRemoving), typeof(bool), typeof(DemoMenuBarButton), new PropertyMetadata(false));

      // Freezing makes the shared brushes read-only, so one instance can be used by every button.
      // ApplyColor freezes each replacement for the same reason.
      BorderBrush_ToggleDown.Freeze();
      Background_ToggleDown.Freeze();
      BorderBrush_MouseOver.Freeze();
      Background_MouseOver.Freeze();
      Light_MouseOver.Freeze();
      BorderBrush_MouseDown.Freeze();
      Background_MouseDown.Freeze();
      Light_MouseDown.Freeze();
      Foreground_Default.Freeze();
      Foreground_MouseOver.Freeze();
      Foreground_MouseDown.Freeze();
    }

    /// <summary>
    /// 应用配色方案
    /// </summary>
    public static void ApplyColor()
    {
      {
        // Each lookup gives null when App.RS has no entry or its Brush is not a SolidColorBrush;
        // only the Color of these brushes is used.
        var b_Color_OuterBorderTL = App.RS[Enum_ColorUsage.DemoMenuBarButtonBorder, Enum_ColorStatus.TopLeft]?.Brush as SolidColorBrush;
        var b_Color_OuterBorderTR = App.RS[Enum_ColorUsage.DemoMenuBarButtonBorder, Enum_ColorStatus.TopRight]?.Brush as SolidColorBrush;
        var b_Color_OuterBorderBL = App.RS[Enum_ColorUsage.DemoMenuBarButtonBorder, Enum_ColorStatus.BottomLeft]?.Brush as SolidColorBrush;
        var b_Color_OuterBorderBR = App.RS[Enum_ColorUsage.DemoMenuBarButtonBorder, Enum_ColorStatus.BottomRight]?.Brush as SolidColorBrush;
        var b_Color_OuterBorderCenter = App.RS[Enum_ColorUsage.DemoMenuBarButtonBorder, Enum_ColorStatus.Center]?.Brush as SolidColorBrush;
        // The hover border is rebuilt only when all five colours resolve; if any one is missing,
        // the previous brush, built-in or from an earlier call, stays as it is.
        if (b_Color_OuterBorderTL != null && b_Color_OuterBorderTR != null && b_Color_OuterBorderBL != null && b_Color_OuterBorderBR != null && b_Color_OuterBorderCenter != null)
        {
          // The corner names only pick colours; they land on vertical offsets 0, 0.25, 0.5, 0.75
          // and 1, keeping the stop layout of the default brush.
          BorderBrush_MouseOver = new LinearGradientBrush(new GradientStopCollection
          {
            new GradientStop(b_Color_OuterBorderTL.Color, 0),
            new GradientStop(b_Color_OuterBorderTR.Color, 0.25),
            new GradientStop(b_Color_OuterBorderBL.Color, 0.5),
            new GradientStop(b_Color_OuterBorderBR.Color, 0.75),
            new GradientStop(b_Color_OuterBorderCenter.Color, 1),
          })
          {
            StartPoint = new Point(0, 0),
            EndPoint = new Point(0, 1),
          };
          BorderBrush_MouseOver.Freeze();
        }

        var b_Color_MainBackgroundTL = App.RS[Enum_ColorUsage.DemoMenuBarButtonBackground, Enum_ColorStatus.TopLeft]?.Brush as SolidColorBrush;
        var b_Color_MainBackgroundTR = App.RS[Enum_ColorUsage.DemoMenuBarButtonBackground, Enum_ColorStatus.TopRight]?.Brush as SolidColorBrush;
        var b_Color_MainBackgroundBL = App.RS[Enum_ColorUsage.DemoMenuBarButtonBackground, Enum_ColorStatus.BottomLeft]?.Brush as SolidColorBrush;
        var b_Color_MainBackgroundBR = App.RS[Enum_ColorUsage.DemoMenuBarButtonBackground, Enum_ColorStatus.BottomRight]?.Brush as SolidColorBrush;
        // The hover background needs four colours, and the TR/BL pair at 0.35 keeps the hard edge
        // of the default.
        if (b_Color_MainBackgroundTL != null && b_Color_MainBackgroundTR != null && b_Color_MainBackgroundBL != null && b_Color_MainBackgroundBR != null)
        {
          Background_MouseOver = new LinearGradientBrush(new GradientStopCollection
          {
            new GradientStop(b_Color_MainBackgroundTL.Color, 0),
            new GradientStop(b_Color_MainBackgroundTR.Color, 0.35),
            new GradientStop(b_Color_MainBackgroundBL.Color, 0.35),
            new GradientStop(b_Color_MainBackgroundBR.Color, 1),
          })
          {
            StartPoint = new Point(0, 0),
            EndPoint = new Point(0, 1),
          };
          Background_MouseOver.Freeze();
        }
      }

      {
        // The pressed border uses just one colour, TopLeft of the down-border entry.
        var b_Color_OuterBorderTL =  App.RS[Enum_ColorUsage.DemoMenuBarButtonBorderDown, Enum_ColorStatus.TopLeft]?.Brush as SolidColorBrush;
        if (b_Color_OuterBorderTL != null)
        {
          // The entry's alpha is ignored: a colour with alpha 128 still gives an opaque top stop
          // at alpha 255 and a transparent bottom stop at alpha 0, with the same RGB.
          BorderBrush_MouseDown = new LinearGradientBrush(new GradientStopCollection
          {
            new GradientStop(Color.FromArgb(255, b_Color_OuterBorderTL.Color.R, b_Color_OuterBorderTL.Color.G, b_Color_OuterBorderTL.Color.B), 0),
            new GradientStop(Color.FromArgb(0, b_Color_OuterBorderTL.Color.R, b_Color_OuterBorderTL.Color.G, b_Color_OuterBorderTL.Color.B), 1),
          })
          {
            StartPoint = new Point(0, 0),
            EndPoint = new Point(0, 1),
          };
          BorderBrush_MouseDown.Freeze();
        }

        var b_Color_MainBackgroundTL = App.RS[Enum_ColorUsage.DemoMenuBarButtonBackgroundDown, Enum_ColorStatus.TopLeft]?.Brush as SolidColorBrush;
        var b_Color_MainBackgroundTR = App.RS[Enum_ColorUsage.DemoMenuBarButtonBackgroundDown, Enum_ColorStatus.TopRight]?.Brush as SolidColorBrush;
        var b_Color_MainBackgroundBL = App.RS[Enum_ColorUsage.DemoMenuBarButtonBackgroundDown, Enum_ColorStatus.BottomLeft]?.Brush as SolidColorBrush;
        var b_Color_MainBackgroundBR = App.RS[Enum_ColorUsage.DemoMenuBarButtonBackgroundDown, Enum_ColorStatus.BottomRight]?.Brush as SolidColorBrush;
        var b_Color_MainBackgroundCenter = App.RS[Enum_ColorUsage.DemoMenuBarButtonBackgroundDown, Enum_ColorStatus.Center]?.Brush as SolidColorBrush;
        var b_Color_MainBackgroundEdge = App.RS[Enum_ColorUsage.DemoMenuBarButtonBackgroundDown, Enum_ColorStatus.Edge]?.Brush as SolidColorBrush;
        // All six colours must resolve; they fill the six stops of the default pressed background,
        // including the pair at 0.35.
        if (b_Color_MainBackgroundTL != null && b_Color_MainBackgroundTR != null && b_Color_MainBackgroundBL != null && b_Color_MainBackgroundBR != null && b_Color_MainBackgroundCenter != null && b_Color_MainBackgroundEdge != null)
        {
          Background_MouseDown = new LinearGradientBrush(new GradientStopCollection
          {
            new GradientStop(b_Color_MainBackgroundTL.Color, 0),
            new GradientStop(b_Color_MainBackgroundTR.Color, 0.08),
            new GradientStop(b_Color_MainBackgroundBL.Color, 0.15),
            new GradientStop(b_Color_MainBackgroundBR.Color, 0.35),
            new GradientStop(b_Color_MainBackgroundCenter.Color, 0.35),
            new GradientStop(b_Color_MainBackgroundEdge.Color, 1),
          })
          {
            StartPoint = new Point(0, 0),
            EndPoint = new Point(0, 1),
          };
          Background_MouseDown.Freeze();
        }
      }
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    public DemoMenuBarButton()
    {
      InitializeComponent();
    }

    /// <summary>
    /// DPO: 指定菜单条树阶层属性
    /// </summary>
    public DemoMenuBarTree Tree
    {
      get => (DemoMenuBarTree)GetValue(TreeProperty);
      set => SetValue(TreeProperty, value);
    }

    /// <summary>
    /// DPO: 指定菜单条树阶层属性子系统
    /// </summary>
    /// <param name="d">属性发生变化的对象</param>
    /// <param name="e">变化参数</param>
    private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // The sender check skips any object that is not this control type, so the instance handler
      // always has a button.
      if (d is DemoMenuBarButton DemoMenuBarButton) DemoMenuBarButton.OnTreeChanged(e);
    }

    /// <summary>
    /// DPO: 指定菜单条树阶层属性子系统
    /// </summary>
    /// <param name="e">变化参数</param>
    protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
    {
      // The old node is unhooked and its View cleared first, so it no longer pushes Name or
      // Command changes into this button.
      if (e.OldValue is DemoMenuBarTree oTree)
      {
        oTree.View = null;
        oTree.Changed -= OnTreeNodeChanged;
        oTree.PropertyChanged -= OnTreeNodePropertyChanged;
      }
      if (e.NewValue is DemoMenuBarTree nTree)
      {
        // The new node gets this button as its View, and its later Name and Command changes reach
        // OnTreeNodePropertyChanged.
        nTree.View = this;
        nTree.Changed += OnTreeNodeChanged;
        nTree.PropertyChanged += OnTreeNodePropertyChanged;

        /// 设置默认值
        this.Header = nTree.Name;   /// 保证 Header 为 object 的情况下可以正确使用 Binding
        // These are plain assignments, so any local binding set on Command before the node arrived
        // is overwritten.
        this.Command = nTree.Command;
      }
      // Update runs even when the new value is null, but it returns at once in that case, so the
      // arrow and Status keep their last values.
      Update();
    }

    /// <summary>
    /// 菜单条发生变化
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">变化参数</param>
    private void OnTreeNodeChanged(object sender, DemoMenuBarTreeChangedEventArgs e)
    {
    }

    /// <summary>
    /// 菜单条属性发生变化
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">变化参数</param>
    private void OnTreeNodePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // nameof gives the constant strings "Name" and "Command", which must equal the PropertyName
      // the node raises; other property names are ignored.
      switch (e.PropertyName)
      {
        case nameof(Tree.Name):
          this.Header = Tree.Name;
          break;
        case nameof(Tree.Command):
          this.Command = Tree.Command;
          break;
      }
    }

    /// <summary>
    /// DPO: 指定命令对象
    /// </summary>
    public ICommand Command
    {
      get => (ICommand)GetValue(CommandProperty);
      set => SetValue(CommandProperty, value);
    }

    /// <summary>
    /// DPO: 指定命令对象的触发事件
    /// </summary>
    /// <param name="d">属性主的对象</param>
    /// <param name="e">属性变化事件参数</param>
    private static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is DemoMenuBarButton DemoMenuBarButton) DemoMenuBarButton.OnCommandChanged(e);
    }

    /// <summary>
    /// DPO: 指定命令对象的触发事件
    /// </summary>
    /// <param name="e">属性变化事件参数</param>
    protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e)
    {
      // mCommand collects the IMCommand view of the command; the one found for the old command is
      // overwritten by the new one whenever a new command is set.
      IMCommand mCommand = null;
      if (e.OldValue is ICommand oldCommand)
      {
        // The handler is removed before the command is replaced, so a command that is no longer
        // assigned cannot call back into this button.
        oldCommand.CanExecuteChanged -= OnCommandCanExecutedChanged;
        if (oldCommand is IMCommand) mCommand = (IMCommand)oldCommand;
        else if (oldCommand != null) mCommand = MCommand.Get(oldCommand);
        else mCommand = null;
      }
      if (e.NewValue is ICommand newCommand)
      {
        // Any change of the command's CanExecute state reaches OnCommandCanExecutedChanged.
        newCommand.CanExecuteChanged += OnCommandCanExecutedChanged;
        if (newCommand is IMCommand) mCommand = (IMCommand)newCommand;
        else if (newCommand != null) mCommand = MCommand.Get(newCommand);
        else mCommand = null;
        // The icon and tooltip are only set here when the new command is non-null and yields an
        // IMCommand. Assigning null leaves the previous Icon and ToolTip in place.
        if (mCommand != null)
        {
          // Icon is replaced only when the command has one, so a command with no icon keeps
          // whatever Icon was there before.
          if (mCommand.Icon != null) Icon = mCommand.GetIcon();
          // The tooltip binds to the command object through DataContext and is rebuilt on every
          // command change.
          ToolTip = new MUICommandToolTip { DataContext = mCommand };
        }
      }
      // Setting IsEnabled raises OnPropertyChanged only if the value actually changes, and that in
      // turn calls Update.
      IsEnabled = true; /// 设置可操作性
    }

    /// <summary>
    /// DPO: 主图标
    /// </summary>
    public ImageSource Icon
    {
      get => (ImageSource)GetValue(IconProperty);
      set => SetValue(IconProperty, value);
    }

    /// <summary>
    /// DPO: 主图标触发事件
    /// </summary>
    /// <param name="d">主体对象</param>
    /// <param name="e">属性事件参数</param>
    private static void OnPropertyChanged_Icon(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is DemoMenuBarButton DemoMenuBarButton) DemoMenuBarButton.OnIconChanged(e);
    }

    /// <summary>
    /// DPO: 主图标触发事件
    /// </summary>
    /// <param name="e">属性事件参数</param>
    protected virtual void OnIconChanged(DependencyPropertyChangedEventArgs e) { }

    /// <summary>
    /// DPO: 主标题
    /// </summary>
    public object Header
    {
      get => GetValue(HeaderProperty);
      set => SetValue(HeaderProperty, value);
    }

    /// <summary>
    /// DPO: 主标题触发事件
    /// </summary>
    /// <param name="d">主体对象</param>
    /// <param name="e">属性事件参数</param>
    private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is DemoMenuBarButton DemoMenuBarButton) DemoMenuBarButton.OnHeaderChanged(e);
    }

    /// <summary>
    /// DPO: 主标题触发事件
    /// </summary>
    /// <param name="e">属性事件参数</param>
    protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e) { }

    /// <summary>
    /// DPO: 自身状态
    /// </summary>
    public Enum_DemoMenuBarButtonStatus Status
    {
      get => (Enum_DemoMenuBarButtonStatus)GetValue(StatusProperty);
      set => SetValue(StatusProperty, value);
    }

    /// <summary>
    /// DPO: 自身状态触发事件
    /// </summary>
    /// <param name="d">主体对象</param>
    /// <param name="e">属性事件参数</param>
    private static void OnPropertyChanged_Status(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is DemoMenuBarButton DemoMenuBarButton) DemoMenuBarButton.OnStatusChanged(e);
    }

    /// <summary>
    /// DPO: 自身状态触发事件
    /// </summary>
    /// <param name="e">属性事件参数</param>
    protected virtual void OnStatusChanged(DependencyPropertyChangedEventArgs e)
    {
      // The toggle border gets the same two brushes on every status change; the three switches
      // below paint the top region, the bottom region and the header text.
      BD_ToggleDown.BorderBrush = BorderBrush_ToggleDown;
      BD_ToggleDown.Background = Background_ToggleDown;

      // Top region: hover and focus share the hover look, pressed uses the pressed look, and
      // bottom-only states draw only a hover outline here with a transparent fill.
      switch (Status)
      {
        case Enum_DemoMenuBarButtonStatus.MainFocus:
        case Enum_DemoMenuBarButtonStatus.MouseOver:
        case Enum_DemoMenuBarButtonStatus.MouseOverTop:
          BD_0.BorderBrush = BorderBrush_MouseOver;
          BD_0.Background = Background_MouseOver;
          BD_0_In.BorderBrush = Brushes.White;
          BD_0_In.Background = Light_MouseOver;
          break;
        case Enum_DemoMenuBarButtonStatus.MouseDown:
        case Enum_DemoMenuBarButtonStatus.MouseDownTop:
          BD_0.BorderBrush = BorderBrush_MouseDown;
          BD_0.Background = Background_MouseDown;
          BD_0_In.BorderBrush = null;
          BD_0_In.Background = Light_MouseDown;
          break;
        case Enum_DemoMenuBarButtonStatus.MouseOverBottom:
        case Enum_DemoMenuBarButtonStatus.MouseDownBottom:
          BD_0.BorderBrush = BorderBrush_MouseOver;
          BD_0.Background = Brushes.Transparent;
          BD_0_In.BorderBrush = Brushes.White;
          BD_0_In.Background = Light_MouseOver;
          break;
        default:
          BD_0.BorderBrush = null;
          BD_0.Background = Brushes.Transparent;
          BD_0_In.BorderBrush = null;
          BD_0_In.Background = null;
          break;
      }

      // Bottom region mirrors the top: its own Bottom states get the full fill, while Top states
      // give it only an outline. MainFocus falls to default here, so a focused button fills only
      // the top region.
      switch (Status)
      {
        case Enum_DemoMenuBarButtonStatus.MouseOverBottom:
          BD_1.BorderBrush = BorderBrush_MouseOver;
          BD_1.Background = Background_MouseOver;
          BD_1_In.BorderBrush = Brushes.White;
          BD_1_In.Background = Light_MouseOver;
          break;
        case Enum_DemoMenuBarButtonStatus.MouseDownBottom:
          BD_1.BorderBrush = BorderBrush_MouseDown;
          BD_1.Background = Background_MouseDown;
          BD_1_In.BorderBrush = null;
          BD_1_In.Background = Light_MouseDown;
          break;
        case Enum_DemoMenuBarButtonStatus.MouseOverTop:
        case Enum_DemoMenuBarButtonStatus.MouseDownTop:
          BD_1.BorderBrush = BorderBrush_MouseOver;
          BD_1.Background = Brushes.Transparent;
          BD_1_In.BorderBrush = Brushes.White;
          BD_1_In.Background = Light_MouseOver;
          break;
        default:
          BD_1.BorderBrush = null;
          BD_1.Background = Brushes.Transparent;
          BD_1_In.BorderBrush = null;
          BD_1_In.Background = null;
          break;
      }

      // Only MouseDown, MouseDownBottom, MouseOver and MouseOverBottom get their own text colour;
      // MainFocus, the Top states and Disabled use Foreground_Default.
      switch (Status)
      {
        case Enum_DemoMenuBarButtonStatus.MouseDown:
        case Enum_DemoMenuBarButtonStatus.MouseDownBottom:
          UI_Header.Foreground = Foreground_MouseDown;
          break;
        case Enum_DemoMenuBarButtonStatus.MouseOver:
        case Enum_DemoMenuBarButtonStatus.MouseOverBottom:
          UI_Header.Foreground = Foreground_MouseOver;
          break;
        default:
          UI_Header.Foreground = Foreground_Default;
          break;
      }

      // Disabled dims the whole control, including icon and header, to 30% opacity; every other
      // status restores full opacity.
      if (Status == Enum_DemoMenuBarButtonStatus.Disabled) Opacity = 0.3; else Opacity = 1;
    }

    /// <summary>
    /// DPO: 选中状态
    /// </summary>
    public bool IsChecked
    {
      get => (bool)GetValue(IsCheckedProperty);
      set => SetValue(IsCheckedProperty, value);
    }

    /// <summary>
    /// DPO: 选中状态触发事件
    /// </summary>
    /// <param name="d">主体对象</param>
    /// <param name="e">属性事件参数</param>
    private static void OnPropertyChanged_IsChecked(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is DemoMenuBarButton DemoMenuBarButton) DemoMenuBarButton.OnIsCheckedChanged(e);
    }

    /// <summary>
    /// DPO: 选中状态触发事件
    /// </summary>
    /// <param name="e">属性事件参数</param>
    protected virtual void OnIsCheckedChanged(DependencyPropertyChangedEventArgs e) { }

    /// <summary>
    /// DPO: 设定是否正在移除
    /// </summary>
    public bool IsRemoving
    {
      get => (bool)GetValue(IsRemovingProperty);
      set => SetValue(IsRemovingProperty, value);
    }

    /// <summary>
    /// 更新按钮状态
    /// </summary>
    public void Update()
    {
      // With no node attached, Update has nothing to measure, so Status and the arrow stay as they
      // are.
      if (Tree == null) return;

      /// 启用折叠箭头
      var b = Tree.Children.Count() > 0;
      // The arrow shows only when the node has at least one child. Hidden is used rather than
      // Collapsed, so the arrow still takes up its layout space.
      UI_Arrow.Visibility = b ? Visibility.Visible : Visibility.Hidden;
      // With children, the top borders span one row so the lower row is a separate submenu area;
      // without children they span both rows and the whole button acts as one area.
      Grid.SetRowSpan(BD_0, b ? 1 : 2);
      Grid.SetRowSpan(BD_0_In, b ? 1 : 2);

      /// 设置颜色
      if (!IsEnabled) { Status = Enum_DemoMenuBarButtonStatus.Disabled; }
      else if (IsKeyboardFocusWithin) { Status = Enum_DemoMenuBarButtonStatus.MainFocus; }
      else if (b)
      {
        // Priority is Disabled, then keyboard focus, then mouse position. With children, the top
        // borders give MouseOver or MouseDown and the bottom borders give the Bottom variants. The
        // left button state is read live from the mouse device.
        if (BD_0.IsMouseOver || BD_0_In.IsMouseOver) { Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ? Enum_DemoMenuBarButtonStatus.MouseDown : Enum_DemoMenuBarButtonStatus.MouseOver; }
        else if (BD_1.IsMouseOver || BD_1_In.IsMouseOver) { Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ? Enum_DemoMenuBarButtonStatus.MouseDownBottom : Enum_DemoMenuBarButtonStatus.MouseOverBottom; }
        else { Status = Enum_DemoMenuBarButtonStatus.Default; }
      }
      else
      {
        // A leaf node checks the whole control, not a single region, and uses the Top variants.
        // Example: hovering a leaf with no button pressed gives MouseOverTop.
        if (IsMouseOver) { Status = Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed ? Enum_DemoMenuBarButtonStatus.MouseDownTop : Enum_DemoMenuBarButtonStatus.MouseOverTop; }
        else { Status = Enum_DemoMenuBarButtonStatus.Default; }
      }
    }

    /// <summary>
    /// 重载图标
    /// </summary>
    public void ReloadIcon()
    {
      // Same resolution as OnCommandChanged, but here a missing command or missing IMCommand sets
      // Icon to null instead of keeping the old icon.
      IMCommand mc = null;
      if (Command is IMCommand) mc = (IMCommand)Command;
      else if (Command != null) mc = MCommand.Get(Command);
      Icon = mc?.GetIcon();
    }

    /// <summary>
    /// 执行命令
    /// </summary>
    /// <param name="bykeyboard">bykeyboard是否是通过键盘操作而非鼠标</param>
    public void Execute(bool bykeyboard = false)
    {
      // Only nodes with children do anything here; for a leaf node this method returns without
      // action.
      if (Tree != null && Tree.Children.Count() > 0) 
      {
        // Keyboard activation always opens the submenu. A mouse click opens it only when the
        // Status set just before is one of the bottom-region states, so clicking the top half does
        // not open it.
        if (bykeyboard || Status == Enum_DemoMenuBarButtonStatus.MouseOverBottom || Status == Enum_DemoMenuBarButtonStatus.MouseDownBottom)
        {
          // The ancestor is looked up now on the UI thread, before the background task starts, so
          // the task only captures the result.
          var mbs = this.FindAncestor<DemoMenuBarSuit>();
          // The submenu opens about 200 ms later on a worker thread, then Dispatcher.Invoke moves
          // back to the UI thread. If no DemoMenuBarSuit ancestor was found, nothing happens.
          Task.Factory.StartNew(() => 
          {
            System.Threading.Thread.Sleep(200);
            Dispatcher.Invoke(() => 
            {
              mbs?.OpenSubmenu(Tree, this);
            });
          });
        }
      }
    }

    /// <summary>
    /// 应用配置
    /// </summary>
    public void ApplyConfig()
    {
      // The Default font entry is applied to the header text and also supplies the default text
      // colour; each of the three lookups is skipped when it returns null.
      var fu = App.FS[Enum_FontUsage.DemoContentBar, Enum_FontStatus.Default];
      if (fu != null)
      {
        fu.Apply(UI_Header, Enum_ApplyAttribute.Default);
        // The foreground fields are static, so this instance call changes the text colours for
        // every button. Each button shows the new colours only at its next Status change.
        Foreground_Default = fu.Foreground;
      }

      fu = App.FS[Enum_FontUsage.DemoContentBar, Enum_FontStatus.MouseOver];
      if (fu != null)
      {
        Foreground_MouseOver = fu.Foreground;
      }

      fu = App.FS[Enum_FontUsage.DemoContentBar, Enum_FontStatus.MouseDown];
      if (fu != null)
      {
        Foreground_MouseDown = fu.Foreground;
      }

      /// 重载图标
      ReloadIcon();

      /// 重载箭头图标
      UI_Arrow.InvalidateVisual();
    }

    /// <summary>
    /// 鼠标进入或离开
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">事件参数</param>
    private void UI_MouseEnterOrLeave(object sender, MouseEventArgs e)
    {
      // A single handler serves both enter and leave, because Update works out the status from the
      // current mouse position either way.
      Update();
    }

    /// <summary>
    /// 犹如点击
    /// </summary>
    /// <param name="e">事件参数</param>
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      // Update must run before Execute, because Execute reads Status to decide whether the click
      // was in the bottom region.
      base.OnMouseLeftButtonDown(e);
      Update();
      Execute();
    }

    /// <summary>
    /// 犹如弹起
    /// </summary>
    /// <param name="e">事件参数</param>
    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonUp(e);
      // After release, Update recomputes the status, so a pressed state goes back to a hover
      // state.
      Update();
    }

    /// <summary>
    /// [辅助] 犹如获得焦点
    /// </summary>
    /// <param name="e">事件参数</param>
    protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
      base.OnGotKeyboardFocus(e);
      // With keyboard focus inside the control, Update sets MainFocus unless the button is
      // disabled.
      Update();
    }

    /// <summary>
    /// [辅助] 犹如失去焦点
    /// </summary>
    /// <param name="e">事件参数</param>
    protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
      base.OnLostKeyboardFocus(e);
      Update();
    }

    /// <summary>
    /// [辅助] 按键按下
    /// </summary>
    /// <param name="e">事件参数</param>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      base.OnPreviewKeyDown(e);
      // Arrow keys are marked handled so WPF's default focus navigation does not also run; the
      // node moves focus itself, always with argument 0.
      switch (e.Key)
      {
        case Key.Left: e.Handled = true; Tree?.KeyboardFocusMoveLeft(0); break;
        case Key.Right: e.Handled = true; Tree?.KeyboardFocusMoveRight(0); break;
        case Key.Up: e.Handled = true; Tree?.KeyboardFocusMoveUp(0); break;
        case Key.Down: e.Handled = true; Tree?.KeyboardFocusMoveDown(0); break;
        // Enter passes bykeyboard, so the submenu opens no matter what the mouse-based Status is.
        case Key.Enter: e.Handled = true; Execute(bykeyboard: true); break;
      }
    }

    /// <summary>
    /// 命令激活状态可能发生变化
    /// </summary>
    /// <param name="sender">维持者</param>
    /// <param name="e">怎么变化的参数</param>
    private void OnCommandCanExecutedChanged(object sender, EventArgs e)
    {
      // Any CanExecute notification sets IsEnabled to true, whatever the command's CanExecute
      // returns.
      IsEnabled = true;
    }

    /// <summary>
    /// 属性发生任何变化
    /// </summary>
    /// <param name="e">属性变化参数</param>
    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      var pty = e.Property;
      // Only IsEnabled and IsMouseOver changes trigger Update. Status itself is also a dependency
      // property, but it is excluded here, so setting it inside Update does not loop.
      if (pty == UIElement.IsEnabledProperty || pty == UIElement.IsMouseOverProperty)
      {
        Update();
      }
    }

    /// <summary>
    /// 尝试移除自身
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">事件参数</param>
    private void BN_Remove_Click(object sender, RoutedEventArgs e)
    {
      // The node is read once into a local, so the removal uses one consistent node even if Tree
      // changes during it.
      var tree = Tree;
      var ptree = tree?.Parent;
      if (tree == null) return;
      // A node with no parent is a root and is never removed here.
      if (ptree == null) return;
      ptree.Remove(tree);
      // Ancestors left empty are removed in turn, stopping at the first one that still has
      // children or has no parent. Example: root R, child P, P's only child T. Removing T empties
      // P, so P is removed from R; if R is then empty it stays, because it has no parent.
      while (ptree != null && ptree.Count == 0)
      {
        tree = ptree;
        ptree = ptree.Parent;
        if (ptree == null) break;
        ptree.Remove(tree);
      }
    }
  }
}
