/*
 * Draws a ladder-diagram or function-block (FBD) unit as a button and animates the change from one
 * unit to the next. The look comes from whichever of ILadUnitType, ILadUnitOutline, ILadUnitShape
 * or IFbdUnitType the DataContext implements, and UpdateBase rebuilds the wire geometry, icon and
 * labels from it. When DataContext changes, the current visuals are first copied into the _Old
 * elements. Tick, TickMax and Anim then drive a cross-fade between the GD_Old and GD_Main layers
 * through transforms that this class owns. Size changes rerun the full update, because every drawn
 * coordinate comes from the current ActualWidth and ActualHeight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FBDs;

namespace Draverio.View.Programs.Ladders.Inputs
{
    /// <summary>
    /// 梯形图输入按钮，外观由 Type 决定
    /// </summary>
    public partial class LadInputButton : Button
    {
        /// <summary>
        /// Loads each unit icon once for the whole type. Freeze makes each bitmap immutable, so
        /// every button instance can share the same object and it can be used from any thread.
        /// </summary>
        static LadInputButton()
        {
            Image_Move = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/Move.png"));
            Image_Convert = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/Convert.png"));
            Image_FloatCalculation = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/Float.png"));
            Image_Timer = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/Timer.png"));
            Image_Counter = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/Counter.png"));
            Image_HighCounter = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/HighCounter.png"));
            Image_Pulse = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/Pulse.png"));
            Image_List = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/List.png"));
            Image_Shift = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/Shift.png"));
            Image_RealTime = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/RealTime.png"));
            Image_PID = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/PID.png"));
            Image_Comm = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/Communication.png"));
            Image_ProgramControl = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/ProgramControl.png"));
            Image_Interruption = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/Interruption.png"));
            Image_DataControl = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/UnitSelect/DataControl.png"));

            // Freezing has to come after construction. A frozen BitmapImage can no longer be
            // modified.
            Image_Move.Freeze();
            Image_Convert.Freeze();
            Image_FloatCalculation.Freeze();
            Image_Timer.Freeze();
            Image_Counter.Freeze();
            Image_HighCounter.Freeze();
            Image_Pulse.Freeze();
            Image_List.Freeze();
            Image_Shift.Freeze();
            Image_RealTime.Freeze();
            Image_PID.Freeze();
            Image_Comm.Freeze();
            Image_ProgramControl.Freeze();
            Image_Interruption.Freeze();
            Image_DataControl.Freeze();
        }

        /// <summary>
        /// 单元类型图标的缓存。
        /// </summary>
        public static ImageSource Image_Move;

        public static ImageSource Image_Convert;

        public static ImageSource Image_FloatCalculation;

        public static ImageSource Image_Timer;

        public static ImageSource Image_Counter;

        public static ImageSource Image_HighCounter;

        public static ImageSource Image_Pulse;

        public static ImageSource Image_List;

        public static ImageSource Image_Shift;

        public static ImageSource Image_RealTime;

        public static ImageSource Image_PID;

        public static ImageSource Image_Comm;

        public static ImageSource Image_ProgramControl;

        public static ImageSource Image_Interruption;

        public static ImageSource Image_DataControl;

        /// <summary>
        /// 图像的动画效果
        /// </summary>
        public static readonly DependencyProperty AnimProperty = DependencyProperty.Register(nameof(Anim), typeof(Enum_LadInputAnimation), typeof(LadInputButton), new PropertyMetadata(Enum_LadInputAnimation.Enter, OnPropertyChanged_Anim));

        /// <summary>
        /// Animation progress is Tick / TickMax. With the defaults (0 and 10), a change to Tick
        /// alone moves progress in tenths.
        /// </summary>
        public static readonly DependencyProperty TickProperty = DependencyProperty.Register(nameof(Tick), typeof(int), typeof(LadInputButton), new PropertyMetadata(0, OnPropertyChanged_Tick));

        /// <summary>
        /// TickMax is used as a divisor in UpdateTick, so the opacity and transform ratios only
        /// make sense for a positive value.
        /// </summary>
        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register(nameof(TickMax), typeof(int), typeof(LadInputButton), new PropertyMetadata(10, OnPropertyChanged_TickMax));

        /// <summary>
        /// Two scale transforms and two translate transforms are created once and mutated in place
        /// by UpdateTick. OnAnimChanged decides which pair is attached to the two layers.
        /// </summary>
        private ScaleTransform scale_old; private ScaleTransform scale_new;

        private TranslateTransform tran_old; private TranslateTransform tran_new;

        public LadInputButton()
        {
            // The transforms must exist before InitializeComponent runs. Size-change handlers that
            // write to them can fire during layout.
            scale_old = new ScaleTransform(); scale_new = new ScaleTransform();
            tran_old = new TranslateTransform(); tran_new = new TranslateTransform();
            InitializeComponent();
            // The scale pair is attached first because it matches the default Anim value, Enter.
            GD_Old.RenderTransform = scale_old; GD_Main.RenderTransform = scale_new;

            // An implicit style keyed by the Button type does not apply to a derived class by
            // itself. The first merged dictionary is therefore searched for a key whose text
            // contains the Button type name, and that style is assigned directly.
            string content = typeof(Button).FullName;
            foreach (var keyObj in Application.Current.Resources.MergedDictionaries[0].Keys)
            {
                if (keyObj.ToString().Contains(content))
                {
                    var value = Application.Current.Resources.MergedDictionaries[0][keyObj];
                    // Only the first matching Style is taken. If there is no match, the control
                    // keeps its default style.
                    if (value is Style) { Style = (Style)value; return; }
                }
            }
        }

        /// <summary>
        /// 控件的动画效果。
        /// </summary>
        public Enum_LadInputAnimation Anim { get => (Enum_LadInputAnimation)GetValue(AnimProperty); set => SetValue(AnimProperty, value); }

        /// <summary>
        /// Each static callback only forwards to a protected virtual instance method, so derived
        /// classes can override the reaction to a property change.
        /// </summary>
        private static void OnPropertyChanged_Anim(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadInputButton) ((LadInputButton)d).OnAnimChanged(e);
        }

        /// <summary>
        /// Anim属性的改变事件。
        /// </summary>
        protected virtual void OnAnimChanged(DependencyPropertyChangedEventArgs e)
        {
            // Enter and Leave animate by scaling, and NextPage and PreviousPage by horizontal
            // sliding. Any other value detaches all transforms, so both layers render
            // untransformed.
            if (Anim == Enum_LadInputAnimation.Enter || Anim == Enum_LadInputAnimation.Leave)
            {
                GD_Old.RenderTransform = scale_old; GD_Main.RenderTransform = scale_new;
            }
            else if (Anim == Enum_LadInputAnimation.NextPage || Anim == Enum_LadInputAnimation.PreviousPage)
            {
                GD_Old.RenderTransform = tran_old; GD_Main.RenderTransform = tran_new;
            }
            else
            {
                GD_Old.RenderTransform = null; GD_Main.RenderTransform = null;
            }

            // The newly attached transforms hold values from their last use, so they are
            // recomputed immediately for the current Tick.
            UpdateTick();
        }

        /// <summary>
        /// 当前帧数。
        /// </summary>
        public int Tick { get => (int)GetValue(TickProperty); set => SetValue(TickProperty, value); }

        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadInputButton) ((LadInputButton)d).OnTickChanged(e);
        }

        /// <summary>
        /// Tick属性的改变事件。
        /// </summary>
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
            // Each Tick change moves the animation by one step. UpdateTick sets the opacities and
            // the transform values.
            UpdateTick();
        }

        /// <summary>
        /// 帧数的最大值。
        /// </summary>
        public int TickMax { get => (int)GetValue(TickMaxProperty); set => SetValue(TickMaxProperty, value); }

        private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadInputButton) ((LadInputButton)d).OnTickMaxChanged(e);
        }

        /// <summary>
        /// TickMax属性的改变事件。
        /// </summary>
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
        {
            // Changing TickMax rescales the progress ratio even when Tick stays the same.
            UpdateTick();
        }

        /// <summary>
        /// 数据单元类型。
        /// </summary>
        public ILadUnitType UnitType => DataContext as ILadUnitType;

        /// <summary>
        /// 数据单元外观。
        /// </summary>
        public ILadUnitOutline UnitOutline => DataContext as ILadUnitOutline;

        /// <summary>
        /// 数据单元形状。
        /// </summary>
        public ILadUnitShape UnitShape => DataContext as ILadUnitShape;

        /// <summary>
        /// 数据单元类型。
        /// </summary>
        public IFbdUnitType FbdUnitType => DataContext as IFbdUnitType;

        /// <summary>
        /// 梯形图图形类型。
        /// </summary>
        public Enum_ILadUnitShape EnumShape
        {
            // Precedence: a UnitType with a Shape wins. Otherwise a BitOperation outline draws as HLine.
            // Otherwise UnitShape decides, falling back to Null when the DataContext is none of
            // these.
            get
            {
                if (UnitType?.Shape != null) return UnitType.Shape.E;
                if (UnitOutline?.E == Enum_ILadUnitOutline.BitOperation) return Enum_ILadUnitShape.HLine;
                return UnitShape?.E ?? Enum_ILadUnitShape.Null;
            }
        }

        /// <summary>
        /// UI_Path的重画。
        /// </summary>
        protected void UI_Path_Redraw()
        {
            // All figures are drawn unfilled, so only strokes appear. The geometry is only
            // committed to the StreamGeometry when the context is disposed at the end of the using
            // block, and it is assigned to UI_Path after that.
            StreamGeometry geometry = new StreamGeometry();
            ImageSource image = null;

            double w = GD_Main.ActualWidth;
            // h is the height of the first grid row, and h2 is a fixed 32-unit gap centred
            // horizontally, starting at x. Example: w = 100 gives x = 34, so the gap spans 34 to
            // 66.
            double h = RD_1.ActualHeight, h2 = 32;
            double x = (w - h2) / 2;
            using (StreamGeometryContext sgc = geometry.Open())
            {
                switch (EnumShape)
                {
                    case Enum_ILadUnitShape.HLine:
                        // HLine: a wire from the left edge to the start of the gap. The matching
                        // right-hand wire is added in the block below.
                        sgc.BeginFigure(new Point(0, h / 2), false, false);
                        sgc.LineTo(new Point(x, h / 2), true, false);
                        break;
                    case Enum_ILadUnitShape.Output:
                        sgc.BeginFigure(new Point(0, h / 2), false, false);
                        // Output: the left wire stops 4 units short of the gap, leaving room for
                        // the arcs. No right-hand wire is drawn for this shape.
                        sgc.LineTo(new Point(x - 4, h / 2), true, false);
                        break;
                    case Enum_ILadUnitShape.方波:
                    case Enum_ILadUnitShape.跳转跳走:
                        // These two shapes are a single wire across the full width at mid-row
                        // height.
                        sgc.BeginFigure(new Point(0, h / 2), false, false);
                        sgc.LineTo(new Point(w, h / 2), true, false);
                        break;
                }
                if (EnumShape == Enum_ILadUnitShape.HLine)
                {
                    sgc.BeginFigure(new Point(x + h2, h / 2), false, false);
                    sgc.LineTo(new Point(w, h / 2), true, false);
                }
                switch (EnumShape)
                {
                    case Enum_ILadUnitShape.HLine:
                        // HLine becomes a contact: two vertical bars at the gap edges, each the
                        // full row height.
                        sgc.BeginFigure(new Point(x, 0), false, false);
                        sgc.LineTo(new Point(x, h), true, false);
                        sgc.BeginFigure(new Point(x + h2, 0), false, false);
                        sgc.LineTo(new Point(x + h2, h), true, false);
                        break;
                    case Enum_ILadUnitShape.Output:
                        sgc.BeginFigure(new Point(x, 0), false, false);
                        // Output becomes a coil: two shallow arcs bulging away from each other at
                        // the gap edges. The radii (w by 2h) are larger than the chord, which
                        // keeps the curves flat.
                        sgc.ArcTo(new Point(x, h), new Size(w, h * 2), 0, false, SweepDirection.Counterclockwise, true, false);
                        sgc.BeginFigure(new Point(x + h2, 0), false, false);
                        sgc.ArcTo(new Point(x + h2, h), new Size(w, h * 2), 0, false, SweepDirection.Clockwise, true, false);
                        break;
                }
                if (EnumShape == Enum_ILadUnitShape.两行行号)
                {
                    // The two-row box moves left and widens. Example: w = 100 gives x = 34 → 17
                    // and h2 = 32 + 51 − 8 = 75, so the box spans 17 to 92 and covers the height
                    // of both rows.
                    x /= 2; h2 += x * 3 - 8; h = RD_1.ActualHeight + RD_2.ActualHeight;
                    sgc.BeginFigure(new Point(0, h / 2), false, false);
                    sgc.LineTo(new Point(x, h / 2), true, false);
                    // The box is a closed figure, so its fourth side is drawn automatically. The
                    // 2-unit insets keep the top and bottom strokes inside the path's height.
                    sgc.BeginFigure(new Point(x, 2), false, true);
                    sgc.LineTo(new Point(x, h - 2), true, false);
                    sgc.LineTo(new Point(x + h2, h - 2), true, false);
                    sgc.LineTo(new Point(x + h2, 2), true, false);
                }

                //开始绘制FBD语言的单元
                if (FbdUnitType?.LadType?.E == Enum_ILadUnitType.MEP || FbdUnitType?.LadType?.E == Enum_ILadUnitType.MEF)
                {
                    h2 = 50;
                    x = (w - h2) / 2;
                    h = RD_1.ActualHeight;
                    sgc.BeginFigure(new Point(0, h / 2), false, false);
                    sgc.LineTo(new Point(x, h / 2), true, false);
                    sgc.BeginFigure(new Point(x + h2, h / 2), false, false);
                    sgc.LineTo(new Point(w, h / 2), true, false);
                    sgc.BeginFigure(new Point(x, 0), false, true);
                    sgc.LineTo(new Point(x + h2, 0), true, false);
                    sgc.LineTo(new Point(x + h2, h), true, false);
                    sgc.LineTo(new Point(x, h), true, false);
                }
                else if (FbdUnitType != null)
                {
                    // Other FBD units use a two-row box. Two input wires enter at 25% and 75% of
                    // the combined height, and one output leaves at 25%.
                    h2 = 50;
                    x = (w - h2) / 2;
                    h = RD_1.ActualHeight + RD_2.ActualHeight;

                    sgc.BeginFigure(new Point(0, h * 0.25), false, false);
                    sgc.LineTo(new Point(x, h * 0.25), true, false);
                    sgc.BeginFigure(new Point(0, h * 0.75), false, false);
                    sgc.LineTo(new Point(x, h * 0.75), true, false);
                    sgc.BeginFigure(new Point(x + h2, h * 0.25), false, false);
                    sgc.LineTo(new Point(w, h * 0.25), true, false);
                    sgc.BeginFigure(new Point(x, 2), false, true);
                    sgc.LineTo(new Point(x, h - 2), true, false);
                    sgc.LineTo(new Point(x + h2, h - 2), true, false);
                    sgc.LineTo(new Point(x + h2, 2), true, false);
                }
            }

            //梯形图语言的单元
            switch (UnitOutline?.E)
            {
                case Enum_ILadUnitOutline.Move: image = Image_Move; break;
                case Enum_ILadUnitOutline.Convert: image = Image_Convert; break;
                case Enum_ILadUnitOutline.FloatCalculation: image = Image_FloatCalculation; break;
                case Enum_ILadUnitOutline.Timer: image = Image_Timer; break;
                case Enum_ILadUnitOutline.Counter: image = Image_Counter; break;
                case Enum_ILadUnitOutline.HighCount: image = Image_HighCounter; break;
                case Enum_ILadUnitOutline.PID: image = Image_PID; break;
                case Enum_ILadUnitOutline.Pulse: image = Image_Pulse; break;
                case Enum_ILadUnitOutline.ProgramControl: image = Image_ProgramControl; break;
                case Enum_ILadUnitOutline.List: image = Image_List; break;
                case Enum_ILadUnitOutline.RealTime: image = Image_RealTime; break;
                case Enum_ILadUnitOutline.Shift: image = Image_Shift; break;
                case Enum_ILadUnitOutline.Interrupt: image = Image_Interruption; break;
                case Enum_ILadUnitOutline.Communication: image = Image_Comm; break;
                case Enum_ILadUnitOutline.DataControl: image = Image_DataControl; break;
            }

            UI_Path.Data = geometry;

            UI_Image.Source = image;
            // The path spans two rows in exactly the cases whose geometry may use the height of
            // both rows: the two-row shape and any FBD unit. Otherwise its size is limited to the
            // first row.
            if (EnumShape == Enum_ILadUnitShape.两行行号 || FbdUnitType != null)
            {
                Grid.SetRowSpan(UI_Path, 2);
                UI_Path.Width = GD_Main.ActualWidth;
                UI_Path.Height = RD_1.ActualHeight + RD_2.ActualHeight;
            }
            else
            {
                Grid.SetRowSpan(UI_Path, 1);
                UI_Path.Width = GD_Main.ActualWidth;
                UI_Path.Height = RD_1.ActualHeight;
            }
        }

        /// <summary>
        /// TL_Name的重画。
        /// </summary>
        protected void TL_Name_Update()
        {
            // Precedence matches TL_Center_Update: unit type, then outline, then shape, then the
            // FBD kind. With no recognised DataContext the label is empty.
            if (UnitType != null) TL_Name.Text = UnitType.Description;
            else if (UnitOutline != null) TL_Name.Text = UnitOutline.ToString();
            else if (UnitShape != null)
            {
                // The two-row shape shows a localised resource string instead of its ToString
                // text.
                if (UnitShape.E == Enum_ILadUnitShape.两行行号)
                    TL_Name.Text = Draverio.Common.Properties.Resources.LadInput_OtherOutput;
                else TL_Name.Text = UnitShape.ToString();
            }
            else if (FbdUnitType?.E == Enum_IFbdUnitType.And)
            {
                TL_Name.Text = Draverio.Common.Properties.Resources.LadInputButton_FbdAnd;
            }
            else if (FbdUnitType?.E == Enum_IFbdUnitType.Or)
            {
                TL_Name.Text = Draverio.Common.Properties.Resources.LadInputButton_FbdOr;
            }
            else if (FbdUnitType != null)
            {
                // FBD units other than And and Or are labelled with the description of their
                // ladder type.
                TL_Name.Text = FbdUnitType.LadType.Description;
            }
            else TL_Name.Text = string.Empty;
        }

        /// <summary>
        /// TL_Center的重画。
        /// </summary>
        protected void TL_Center_Update()
        {
            if (UnitType != null)
            {
                // Each unit type maps to a short symbol drawn inside the button. Types without a
                // case fall back to their Name.
                switch (UnitType.E)
                {
                    case Enum_ILadUnitType.占位单元:
                    case Enum_ILadUnitType.跳转使用单元:
                        // These two types show no symbol.
                        TL_Center.Text = string.Empty;
                        break;
                    case Enum_ILadUnitType.LDI:
                    case Enum_ILadUnitType.INV:
                        TL_Center.Text = "/";
                        break;
                    case Enum_ILadUnitType.LDIM:
                    case Enum_ILadUnitType.OUT:
                        TL_Center.Text = "|";
                        break;
                    case Enum_ILadUnitType.LDIIM:
                        TL_Center.Text = "|/";
                        break;
                    case Enum_ILadUnitType.LDP:
                    case Enum_ILadUnitType.MEP:
                        TL_Center.Text = "↑";
                        break;
                    case Enum_ILadUnitType.LDF:
                    case Enum_ILadUnitType.MEF:
                        TL_Center.Text = "↓";
                        break;
                    case Enum_ILadUnitType.INPUT_BU:
                        TL_Center.Text = "/↑";
                        break;
                    case Enum_ILadUnitType.INPUT_BD:
                        TL_Center.Text = "/↓";
                        break;
                    case Enum_ILadUnitType.SET:
                        TL_Center.Text =  "S";
                        break;
                    case Enum_ILadUnitType.RST:
                        TL_Center.Text =  "R";
                        break;
                    case Enum_ILadUnitType.SETIM:
                        TL_Center.Text =  "SI";
                        break;
                    case Enum_ILadUnitType.RSTIM:
                        TL_Center.Text =  "RI";
                        break;
                    // The comparison families are prefixed W, D or F, followed by the operator.
                    // Example: LDDGE shows "D>=".
                    case Enum_ILadUnitType.LDWEQ:
                        TL_Center.Text =  "W=";
                        break;
                    case Enum_ILadUnitType.LDWNE:
                        TL_Center.Text =  "W<>";
                        break;
                    case Enum_ILadUnitType.LDWGE:
                        TL_Center.Text =  "W>=";
                        break;
                    case Enum_ILadUnitType.LDWLE:
                        TL_Center.Text =  "W<=";
                        break;
                    case Enum_ILadUnitType.LDWG:
                        TL_Center.Text =  "W>";
                        break;
                    case Enum_ILadUnitType.LDWL:
                        TL_Center.Text =  "W<";
                        break;
                    case Enum_ILadUnitType.LDDEQ:
                        TL_Center.Text =  "D=";
                        break;
                    case Enum_ILadUnitType.LDDNE:
                        TL_Center.Text =  "D<>";
                        break;
                    case Enum_ILadUnitType.LDDGE:
                        TL_Center.Text =  "D>=";
                        break;
                    case Enum_ILadUnitType.LDDLE:
                        TL_Center.Text =  "D<=";
                        break;
                    case Enum_ILadUnitType.LDDG:
                        TL_Center.Text =  "D>";
                        break;
                    case Enum_ILadUnitType.LDDL:
                        TL_Center.Text =  "D<";
                        break;
                    case Enum_ILadUnitType.LDFEQ:
                        TL_Center.Text =  "F=";
                        break;
                    case Enum_ILadUnitType.LDFNE:
                        TL_Center.Text =  "F<>";
                        break;
                    case Enum_ILadUnitType.LDFGE:
                        TL_Center.Text =  "F>=";
                        break;
                    case Enum_ILadUnitType.LDFLE:
                        TL_Center.Text =  "F<=";
                        break;
                    case Enum_ILadUnitType.LDFG:
                        TL_Center.Text =  "F>";
                        break;
                    case Enum_ILadUnitType.LDFL:
                        TL_Center.Text =  "F<";
                        break;
                    default:
                        TL_Center.Text = UnitType.Name;
                        break;
                }
            }
            else if (UnitOutline != null)
            {
                // Outline-only units show sample text to preview the kind of operation. Any other
                // outline shows nothing.
                if (UnitOutline.E == Enum_ILadUnitOutline.BitOperation) TL_Center.Text = "...";
                else if (UnitOutline.E == Enum_ILadUnitOutline.Compare) TL_Center.Text = "A > B";
                else if (UnitOutline.E == Enum_ILadUnitOutline.IntegerCalculation) TL_Center.Text = "1 + 1";
                else if (UnitOutline.E == Enum_ILadUnitOutline.LogicOperation) TL_Center.Text = "0 1 0 0";
                else if (UnitOutline.E == Enum_ILadUnitOutline.String) TL_Center.Text = "ABC_";
                else TL_Center.Text = string.Empty;
            }
            else if (UnitShape != null)
            {
                // A bare shape carries no centre text. Its look comes entirely from UI_Path.
                TL_Center.Text = string.Empty;
            }else if(FbdUnitType?.E == Enum_IFbdUnitType.And)
            {
                TL_Center.Text = "AND";
            }
            else if (FbdUnitType?.E == Enum_IFbdUnitType.Or)
            {
                TL_Center.Text = "OR";
            }
            else if (FbdUnitType != null)
            {
                // Other FBD units show the name of their ladder type, matching the description
                // used in TL_Name_Update.
                TL_Center.Text = FbdUnitType.LadType.Name;
            }
            else TL_Center.Text = string.Empty;
        }

        /// <summary>
        /// 控件的全量更新。
        /// </summary>
        protected void UpdateBase()
        {
            // A button whose DataContext is null is disabled, and it also draws as empty because
            // every derived accessor is then null.
            IsEnabled = DataContext != null;

            UI_Path_Redraw();

            TL_Name_Update();

            TL_Center_Update();
        }

        /// <summary>
        /// 动画效果的更新（缩放）。
        /// </summary>
        protected void UpdateTick()
        {
            // The two layers cross-fade. Example: TickMax = 10 and Tick = 3 give GD_Old opacity
            // 0.7 and GD_Main opacity 0.3. At Tick = TickMax only GD_Main is visible.
            GD_Old.Opacity = (double)(TickMax - Tick) / TickMax;
            GD_Main.Opacity = (double)Tick / TickMax;

            switch (Anim)
            {
                case Enum_LadInputAnimation.Enter:
                    // Enter: the old layer swells from 1 to 2 while the new layer grows from 0 to
                    // full size. At Tick 3 of 10, old scale = 1.3 and new scale = 0.3.
                    scale_old.ScaleX = scale_old.ScaleY = 1 + GD_Main.Opacity;
                    scale_new.ScaleX = scale_new.ScaleY = GD_Main.Opacity;
                    break;
                case Enum_LadInputAnimation.Leave:
                    // Leave: the old layer shrinks from 1 to 0.5 while the new layer grows from 0
                    // to full size.
                    scale_old.ScaleX = scale_old.ScaleY = 1 - GD_Main.Opacity / 2;
                    scale_new.ScaleX = scale_new.ScaleY = GD_Main.Opacity;
                    break;
                case Enum_LadInputAnimation.PreviousPage:
                    // PreviousPage: the old layer slides left by progress × width, and the new
                    // layer enters from the right, reaching 0 at the end. At Tick 3 of 10 with
                    // width 100, old X = −30 and new X = 70.
                    tran_old.X = -GD_Main.Opacity * GD_Old.ActualWidth;
                    tran_new.X = GD_Old.Opacity * GD_Main.ActualWidth;
                    break;
                case Enum_LadInputAnimation.NextPage:
                    // NextPage mirrors PreviousPage: the old layer leaves to the right and the new
                    // layer enters from the left.
                    tran_old.X = GD_Main.Opacity * GD_Old.ActualWidth;
                    tran_new.X = -GD_Old.Opacity * GD_Main.ActualWidth;
                    break;
                default:
                    // For any other value, all four transforms are reset to identity. They are
                    // then in a neutral state if a later Anim change reattaches them.
                    scale_old.ScaleX = scale_old.ScaleY = 1;
                    scale_new.ScaleX = scale_new.ScaleY = 1;
                    tran_old.X = 0;
                    tran_new.X = 0;
                    break;
            }
        }

        /// <summary>
        /// 用于提醒检查名称是否改变了。
        /// </summary>
        internal void CheckNameHasChanged(object sender, RoutedEventArgs args)
        {
            // Only the name label is refreshed here. Geometry, icon and centre text are left
            // unchanged.
            TL_Name_Update();
        }

        /// <summary>
        /// 属性改变事件。
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Order matters here. The current text, geometry and icon are copied into the _Old
            // elements before UpdateBase overwrites them, so the previous unit's visuals are still
            // available while the new one is built.
            if (e.Property == DataContextProperty)
            {
                TL_Name_Old.Text = TL_Name.Text;
                TL_Center_Old.Text = TL_Center.Text;
                TL_Desc_Old.Text = TL_Desc.Text;
                UI_Path_Old.Data = UI_Path.Data;
                UI_Image_Old.Source = UI_Image.Source;
                //调用这个，更新按钮的初始化预览样式
                UpdateBase();
            }
        }

        private void GD_Main_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The geometry depends on ActualWidth and the row heights, so any size change requires
            // a full redraw.
            UpdateBase();
            // Centring the scale keeps the Enter and Leave zoom anchored at the middle of the
            // layer instead of its top-left corner.
            scale_new.CenterX = e.NewSize.Width / 2;
            scale_new.CenterY = e.NewSize.Height / 2;
        }

        private void GD_Old_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Each layer's handler updates only its own scale transform. The two layers can
            // therefore differ in size and still zoom about their own centres.
            UpdateBase();
            scale_old.CenterX = e.NewSize.Width / 2;
            scale_old.CenterY = e.NewSize.Height / 2;
        }
    }
}
