/*
 * Defines a button drawn as a ladder ruler whose brushes live in static fields shared by every
 * instance. The static constructor sets built-in defaults, and StaticUpdate later overwrites them
 * from an IAppConfig. OnApplyTemplate finds the named template parts, and UpdateVisual paints them
 * with brushes chosen from the current pointer state. Changes to IsMouseOver or IsPressed, and the
 * pointer entering or leaving the expand part, all trigger a repaint. Instances pick up changed
 * static brushes only at their next UpdateVisual call. Update applies the ruler font to a single
 * instance.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Common.Configs;

namespace Draverio.Dialogs.Configs.Demos
{
  /// <summary>
  /// Interaction logic for DemoLadRuler.xaml
  /// </summary>
  public partial class DemoLadRuler : Button
  {
    /// <summary>
    /// Static, so one assignment restyles every instance; these values are read only inside
    /// UpdateVisual.
    /// </summary>
    public static Brush Background_Default;
    public static Brush Background_MouseOver;
    public static Brush Background_MouseDown;
    public static Brush Background_Expand_Default;
    public static Brush Background_Expand_MouseOver;
    public static Brush Foreground_Default;
    public static Brush Foreground_MouseOver;
    public static Brush Foreground_MouseDown;
    public static Brush StructBrush_Default;
    public static Brush BorderBrush_Default;
    public static Thickness BorderThickness_Default;
    public static Thickness BorderThickness_MouseDown;

    private Border ui_border;
    private Border ui_struct;
    private Button ui_expand;
    private Border ui_expand_h;
    private Border ui_expand_v;

    /// <summary>
    /// 모든 인스턴스에서 사용하는 고정적인 자료를 갱신하는 함수.
    /// </summary>
    /// <param name="cfg"></param>
    public static void StaticUpdate (IAppConfig cfg)
    {
      // Each lookup uses ?., so a missing font or color entry stores null in the field and
      // replaces the built-in default rather than keeping it.
      DemoLadRuler.Foreground_Default = cfg.GetFont(Enum_FontUsage.LadRuler, Enum_FontStatus.Normal)?.Foreground;
      DemoLadRuler.Foreground_MouseOver = cfg.GetFont(Enum_FontUsage.LadRuler, Enum_FontStatus.MouseOver)?.Foreground;
      DemoLadRuler.Foreground_MouseDown = cfg.GetFont(Enum_FontUsage.LadRuler, Enum_FontStatus.MouseDown)?.Foreground;

      DemoLadRuler.Background_Expand_Default = cfg.GetColor(Enum_ColorUsage.LadView_Ruler_Expand, Enum_ColorStatus.Normal)?.Brush;
      DemoLadRuler.Background_Expand_MouseOver = cfg.GetColor(Enum_ColorUsage.LadView_Ruler_Expand, Enum_ColorStatus.MouseOver)?.Brush;
      DemoLadRuler.StructBrush_Default = cfg.GetColor(Enum_ColorUsage.LadView_Ruler_Expand, Enum_ColorStatus.Border)?.Brush;
      DemoLadRuler.BorderBrush_Default = cfg.GetColor(Enum_ColorUsage.LadView_Ruler, Enum_ColorStatus.Border)?.Brush;
      DemoLadRuler.Background_MouseOver = cfg.GetColor(Enum_ColorUsage.LadView_Ruler, Enum_ColorStatus.MouseOver)?.Brush;
      DemoLadRuler.Background_MouseDown = cfg.GetColor(Enum_ColorUsage.LadView_Ruler, Enum_ColorStatus.MouseDown)?.Brush;

      // The default background is rebuilt as a vertical three-stop gradient: Disable at the top
      // (0.0), Selected in the middle (0.5) and Used at the bottom (1.0).
      List<SolidColorBrush> colors = new List<SolidColorBrush>();
      GradientStopCollection stops = new GradientStopCollection();
      colors.Add(cfg.GetColor(Enum_ColorUsage.LadView_Ruler, Enum_ColorStatus.Disable)?.Brush as SolidColorBrush);
      colors.Add(cfg.GetColor(Enum_ColorUsage.LadView_Ruler, Enum_ColorStatus.Selected)?.Brush as SolidColorBrush);
      colors.Add(cfg.GetColor(Enum_ColorUsage.LadView_Ruler, Enum_ColorStatus.Used)?.Brush as SolidColorBrush);
      // The gradient is built only when all three colors exist and are solid brushes; otherwise
      // Background_Default keeps its previous value, which is the static constructor's gradient on
      // the first call.
      if (colors[0] != null && colors[1] != null && colors[2] != null)
      {
        stops.Add(new GradientStop(colors[0].Color, 0.0));
        stops.Add(new GradientStop(colors[1].Color, 0.5));
        stops.Add(new GradientStop(colors[2].Color, 1.0));
        DemoLadRuler.Background_Default = new LinearGradientBrush(stops)
        {
          StartPoint = new Point(0.0, 0.0),
          EndPoint = new Point(0.0, 1.0),
        };
      }
    } /* StaticUpdate */

    /// <summary>
    /// Gives every brush a built-in value so rulers can render before StaticUpdate has ever run.
    /// </summary>
    static DemoLadRuler ()
    {
      DemoLadRuler.Background_Default = new LinearGradientBrush(new GradientStopCollection()
      {
        new GradientStop() { Color = Color.FromArgb(255, 221, 221, 232), Offset = 0.0 },
        new GradientStop() { Color = Color.FromArgb(255, 226, 227, 233), Offset = 0.5, },
        new GradientStop() { Color = Color.FromArgb(255, 246, 246, 246), Offset = 1.0, },
      })
      {
        // StartPoint (0,0) to EndPoint (0,1) runs the gradient from top to bottom in relative
        // coordinates.
        StartPoint = new Point(0.0, 0.0),
        EndPoint = new Point(0.0, 1.0),
      };
      DemoLadRuler.Background_MouseOver = Brushes.White;
      DemoLadRuler.Background_MouseDown = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
      DemoLadRuler.Background_Expand_Default = new SolidColorBrush(Color.FromArgb(255, 208, 208, 208));
      DemoLadRuler.Background_Expand_MouseOver = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
      DemoLadRuler.Foreground_Default = Brushes.Black;
      DemoLadRuler.Foreground_MouseOver = Brushes.Black;
      DemoLadRuler.Foreground_MouseDown = Brushes.Black;
      DemoLadRuler.StructBrush_Default = new SolidColorBrush(Color.FromArgb(255, 16, 16, 90));
      DemoLadRuler.BorderBrush_Default = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
      DemoLadRuler.BorderThickness_Default = new Thickness(1, 1, 2, 2);
      DemoLadRuler.BorderThickness_MouseDown = new Thickness(2, 2, 1, 1);
    } /* static constructor */

    public DemoLadRuler ()
    {
      InitializeComponent();
    } /* constructor */

    public override void OnApplyTemplate ()
    {
      base.OnApplyTemplate();

      // A part that is missing, or is not of the expected type, leaves its field unchanged;
      // UpdateVisual null-checks each field before using it.
      DependencyObject comp = null;
      if ((comp = this.GetTemplateChild("PART_Border")) is Border)
        this.ui_border = (Border)comp;
      if ((comp = this.GetTemplateChild("PART_Struct")) is Border)
        this.ui_struct = (Border)comp;
      if ((comp = this.GetTemplateChild("PART_Expand")) is Button)
        this.ui_expand = (Button)comp;
      if ((comp = this.GetTemplateChild("PART_ExpandHorizontalLine")) is Border)
        this.ui_expand_h = (Border)comp;
      if ((comp = this.GetTemplateChild("PART_ExpandVerticalLine")) is Border)
        this.ui_expand_v = (Border)comp;

      // The control is painted once the parts exist, because no pointer event may arrive to
      // trigger a repaint.
      UpdateVisual();
    } /* OnApplyTemplate */

    /// <summary>
    /// 현재 상태에 맞는 속성들을 컨트롤에에 적용하는 함수.
    /// </summary>
    public void UpdateVisual ()
    {
      // Checks run in order and later ones win: mouse-over replaces the defaults, pressed replaces
      // mouse-over, and hovering the expand part restores the defaults for the body and highlights
      // only the expand part. For example, with the pointer over the expand part, IsMouseOver is
      // also true, but the last check restores the default body brushes and applies
      // Background_Expand_MouseOver.
      Brush foreground = DemoLadRuler.Foreground_Default;
      Brush background = DemoLadRuler.Background_Default;
      Brush background_expand = DemoLadRuler.Background_Expand_Default;
      if (IsMouseOver == true)
      {
        background = DemoLadRuler.Background_MouseOver;
        foreground = DemoLadRuler.Foreground_MouseOver;
      }
      if (IsPressed == true)
      {
        background = DemoLadRuler.Background_MouseDown;
        foreground = DemoLadRuler.Foreground_MouseDown;
      }
      if (this.ui_expand?.IsMouseOver ?? false)
      {
        background = DemoLadRuler.Background_Default;
        foreground = DemoLadRuler.Foreground_Default;
        background_expand = Background_Expand_MouseOver;
      }
      // Foreground is set on the button itself, so template content that inherits it follows the
      // state.
      this.Foreground = foreground;
      
      if (this.ui_border != null)
      {
        this.ui_border.Background = background;
        // The border, struct and expand-line brushes do not depend on state; they are reapplied on
        // every call so that values from StaticUpdate take effect at the next repaint.
        this.ui_border.BorderBrush = DemoLadRuler.BorderBrush_Default;
      }
      if (this.ui_struct != null)
      {
        this.ui_struct.BorderBrush = DemoLadRuler.StructBrush_Default;
      }
      if (this.ui_expand != null)
      {
        this.ui_expand.BorderBrush = DemoLadRuler.StructBrush_Default;
        this.ui_expand.Background = background_expand;
      }
      if (this.ui_expand_h != null)
      {
        this.ui_expand_h.Background = DemoLadRuler.StructBrush_Default;
      }
      if (this.ui_expand_v != null)
      {
        this.ui_expand_v.Background = DemoLadRuler.StructBrush_Default;
      }
    } /* UpdateVisual */

    /// <summary>
    /// 설정에 따른 컨트롤의 속성을 갱신하는 함수.
    /// </summary>
    /// <param name="cfg"></param>
    public void Update (IAppConfig cfg)
    {
      // Only typography is set here; the text color comes from the static Foreground brushes
      // through UpdateVisual. If the font entry is missing, the current font is kept.
      FontUnit font = cfg.GetFont(Enum_FontUsage.LadRuler, Enum_FontStatus.Normal);
      if (font != null)
      {
        this.FontSize = font.FontSize;
        this.FontFamily = font.Family;
        this.FontStyle = font.Style;
        this.FontWeight = font.Weight;
        this.FontStretch = font.Stretch;
      }
    } /* Update */

    /// <summary>
    /// Repaints when the button's own hover or pressed state changes; the expand part's hover is
    /// not one of these properties, so the handlers below cover it.
    /// </summary>
    protected override void OnPropertyChanged (DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      if (e.Property == UIElement.IsMouseOverProperty)
      {
        this.UpdateVisual();
      }
      if (e.Property == Button.IsPressedProperty)
      {
        this.UpdateVisual();
      }
    } /* OnPropertyChanged */

    /// <summary>
    /// The pointer entering or leaving the expand part changes the third branch of UpdateVisual, so
    /// the control repaints on both.
    /// </summary>
    private void PART_Expand_MouseEnter (object sender, MouseEventArgs e)
    {
      this.UpdateVisual();
    } /* PART_Expand_MouseEnter */

    private void PART_Expand_MouseLeave (object sender, MouseEventArgs e)
    {
      this.UpdateVisual();
    } /* PART_Expand_MouseLeave */
  }
}
