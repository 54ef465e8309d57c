/*
 * Draws one monitored source line as a row of text runs and live value boxes. When DataContext
 * becomes a StMonitorShowLine, OnPropertyChanged moves ValueInvalidated subscriptions from the old
 * row's monitors to the new row's and calls Update. Update splits the line at each value window's
 * Index into text and box runs, measures them, and sizes the control to their total width and
 * tallest height. OnRender then draws the stored runs, reading each monitor's value at draw time.
 * A value change therefore needs only InvalidateVisual, which OnMonitorValueInvalidated passes
 * through the Dispatcher.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.UI.Fonts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.CodeSys.STs.Monitors
{
    /// <summary>
    /// STのコード表示ビューを提供します。
    /// </summary>
    public partial class StMonitorLineView : UserControl
    {
        // ----------------
        // 構造体

        private struct Run
        {
            /// <summary>
            /// Exactly one of ft and vw is set, ft for a text run and vw for a value box; rect is
            /// the run's slot along the row, with its top at 0.
            /// </summary>
            public Rect            rect;
            public FormattedText   ft;
            public StMonitorValueWindow vw;
        }

        // ----------------
        // メンバの宣言と初期化

        #region Members

        private List<Run> inlines;

        /// <summary>
        /// Value boxes use this light background unless the expression is Boolean, in which case
        /// the True or False brush is picked from the monitor's integer value.
        /// </summary>
        public static Brush Background_MonitorValue = new SolidColorBrush(Color.FromArgb(255, 255, 255, 240));
        public static Brush Background_Boolean_False = Brushes.Black;
        public static Brush Background_Boolean_True = Brushes.DarkGreen;

        public static Brush Foreground_MonitorValue = new SolidColorBrush(Color.FromArgb(255, 64, 64, 64));
        public static Brush Foreground_Boolean_False = Brushes.White;
        public static Brush Foreground_Boolean_True = Brushes.White;

        /// <summary>
        /// Outline drawn around every value box.
        /// </summary>
        public static Pen Pen_MonitorValue = new Pen(Foreground_MonitorValue, 1);

        #endregion

        // ----------------
        // コンストラクタによる初期化

        #region Constructors

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public StMonitorLineView()
        {
            this.inlines = new List<Run>();

            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.VerticalAlignment = VerticalAlignment.Stretch;

            InitializeComponent();
        }

        #endregion

        // ----------------
        // プロパティ

        #region Properties

        /// <summary>
        /// データコンテキストを取得します。
        /// </summary>
        public StMonitorShowLine ShowLine
        {
            // Null when DataContext is anything else, which Update treats as nothing to draw.
            get { return this.DataContext as StMonitorShowLine; }
        }

        #endregion

        // ----------------
        // メソッド

        #region Methods

        /// <summary>
        /// 更新処理
        /// </summary>
        public void Update()
        {
            if (this.ShowLine == null) { return; }

            // p accumulates the layout: X is the next run's left edge and Y the tallest run so
            // far.
            StMonitorCore core = this.ShowLine.Parent;
            Point p = new Point(0, 0);

            this.inlines.Clear();

            // Only single-line rows get runs; for any other count the list stays empty and the
            // control is sized 0 by 0.
            if (this.ShowLine.Count == 1)
            {
                StMonitorLine line = core.Lines[this.ShowLine.Start];
                string code = core.Pou.Code;
                // index is the absolute Code offset up to which text has been emitted.
                int index = line.Index;

                // ValueWindowの作成
                foreach (StMonitorValueWindow vw in line.VwList)
                {
                    // Text before a window is emitted first. For example, a line at 10 of length
                    // 12 with a window at 14 gives text 10..13, then the box, then text 14..21.
                    if (vw.Index > index)
                    {
                        this.inlines.Add(CreateTextRun(line, code, index, vw.Index - index, ref p));
                        
                    }
                    this.inlines.Add(CreateVWRun(vw, ref p));
                    // The box uses no characters, so the following text resumes at the window's
                    // Index, just after the name.
                    index = vw.Index;
                }

                // 残りテキスト表示
                if (line.Index + line.Length > index)
                {
                    // Whatever text is left between index and the end of the line.
                    this.inlines.Add(CreateTextRun(line, code, index, line.Index + line.Length - index, ref p));
                }
            }

            // The control's size is the sum of the run widths by the tallest run.
            this.Width = p.X;
            this.Height = p.Y;

            // Schedules OnRender so the rebuilt runs are drawn.
            this.InvalidateVisual();
        }

        /// <summary>
        /// テキスト表示の作成
        /// </summary>
        private Run CreateTextRun(StMonitorLine line, string code, int index, int length, ref Point p)
        {
            Run run = new Run();

            // Measures in the same FuncBlock default font that GetOutputValueSize uses for box
            // widths.
            FontUnit fontunit = App.FS[Enum_FontUsage.FuncBlock, Enum_FontStatus.Default];
            string text = code.SafeSub(index, length);

            // Typeface
            Typeface typeface = new Typeface(
                fontunit.Typeface.FontFamily, 
                fontunit.Typeface.Style, 
                fontunit.Typeface.Weight, 
                fontunit.Typeface.Stretch);

            // FormattedText
            FormattedText ft = new FormattedText(
                text,
                Common.Properties.Resources.Culture,
                FlowDirection.LeftToRight,
                typeface,
                fontunit.FontSize,
                fontunit.Foreground);

            // Highlight
            foreach (StHighlight hl in line.HlList)
            {
                // Clips each highlight, held in absolute offsets, to this run and makes it
                // run-relative. For example, run 10..19 with highlight (8,4) gives lstart 0 and
                // lend 1, so 2 characters are styled. A keyword split by a value box is styled
                // piecewise in both runs.
                if (hl.Index <= index + length - 1 && hl.Index + hl.Length - 1 >= index)
                {
                    int lstart = Math.Max(index, hl.Index) - index;
                    int lend = Math.Min(index + length - 1, hl.Index + hl.Length - 1) - index;
                    if (hl.Foreground != null) { ft.SetForegroundBrush(hl.Foreground, lstart, lend - lstart + 1); }
                    if (hl.FontWeight != null) { ft.SetFontWeight(hl.FontWeight, lstart, lend - lstart + 1); }
                }
            }

            // Run
            run.rect = new Rect(p.X, 0, ft.Width, ft.Height);
            run.ft = ft;
            run.vw = null;

            // Moves the next run's left edge past this run and grows the row height if needed.
            p.X += ft.Width;
            p.Y = Math.Max(p.Y, ft.Height);

            return run;
        }

        /// <summary>
        /// 値表示の作成
        /// </summary>
        private Run CreateVWRun(StMonitorValueWindow vw, ref Point p)
        {
            Run run = new Run();

            // The box is sized for the widest value of its type rather than the current value, so
            // the row layout does not shift as values change.
            run.rect = new Rect(
                new Point(p.X, 0), 
                GetOutputValueSize(vw));
            run.ft = null;
            run.vw = vw;

            p.X += run.rect.Width;
            p.Y = Math.Max(p.Y, run.rect.Height);

            return run;
        }

        /// <summary>
        /// 値表示出力時の横幅の取得
        /// </summary>
        private Size GetOutputValueSize(StMonitorValueWindow vw)
        {
            // Default sample for types with no case, including an expression with no type, where
            // the null-conditional chain makes the switch value null.
            string sample = "-128";
            switch (vw.Expr.Type?.DataType?.E)
            {
                case Enum_CsDataType.BOOL:
                    sample = "FALSE";
                    break;
                case Enum_CsDataType.SINT:
                case Enum_CsDataType.USINT:
                case Enum_CsDataType.BYTE:
                    sample = "-128";
                    break;
                case Enum_CsDataType.INT:
                case Enum_CsDataType.UINT:
                case Enum_CsDataType.WORD:
                    sample = "-32768";
                    break;
                case Enum_CsDataType.DINT:
                case Enum_CsDataType.UDINT:
                case Enum_CsDataType.DWORD:
                case Enum_CsDataType.DATE:
                    sample = "-2147483648";
                    break;
                case Enum_CsDataType.LINT:
                case Enum_CsDataType.ULINT:
                case Enum_CsDataType.LWORD:
                case Enum_CsDataType.REAL:
                    // The 64-bit group, REAL included, is measured with the text of long.MinValue,
                    // the longest sample.
                    sample = long.MinValue.ToString();
                    break;
            }
            FontUnit fontunit = App.FS[Enum_FontUsage.FuncBlock, Enum_FontStatus.Default];

            // Typeface
            Typeface typeface = new Typeface(
                fontunit.Typeface.FontFamily,
                fontunit.Typeface.Style,
                fontunit.Typeface.Weight,
                fontunit.Typeface.Stretch);

            // FormattedText
            FormattedText ft = new FormattedText(
                sample,
                Common.Properties.Resources.Culture,
                FlowDirection.LeftToRight,
                typeface,
                fontunit.FontSize,
                fontunit.Foreground);

            Size size = new Size(ft.Width, ft.Height);
            // Double width when a prepared value exists, because OnRender then shows it after the
            // current value in angle brackets.
            if (!string.IsNullOrEmpty(vw.Monitor.PrepareValue)) { size.Width *= 2; }

            return size;
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            // Runs are drawn as stored, but box text is read from the monitor here, so a repaint
            // alone shows new values.
            if (this.inlines == null) { return; }
            foreach (Run r in this.inlines)
            {
                if (r.ft != null)
                {
                    ctx.DrawText(r.ft, r.rect.TopLeft);
                }
                else if (r.vw != null)
                {
                    FontUnit fontunit = App.FS[Enum_FontUsage.DataHeader, Enum_FontStatus.Default];
                    IStExpr expr = r.vw.Expr;
                    Brush background = Background_MonitorValue;
                    Pen pen = Pen_MonitorValue;

                    // 背景
                    if (expr.Type?.DataType?.IsBoolean() == true)
                    {
                        // A GetInt() result above zero counts as TRUE.
                        background = (r.vw.Monitor.GetInt() > 0) ? Background_Boolean_True : Background_Boolean_False;
                    }
                    ctx.DrawRectangle(background, pen, r.rect);

                    // 表示テキスト
                    string text = r.vw.Monitor.ShowValue;
                    // For example, a current value of 5 with a prepared value of 7 shows as
                    // "5<7>".
                    if (!string.IsNullOrEmpty(r.vw.Monitor.PrepareValue)) { text = string.Format("{0}<{1}>", text, r.vw.Monitor.PrepareValue); }

                    Typeface typeface = new Typeface(
                        fontunit.Typeface.FontFamily,
                        fontunit.Typeface.Style,
                        fontunit.Typeface.Weight,
                        fontunit.Typeface.Stretch);

                    // FormattedText
                    FormattedText ft = new FormattedText(
                        text,
                        Common.Properties.Resources.Culture,
                        FlowDirection.LeftToRight,
                        typeface,
                        fontunit.FontSize,
                        fontunit.Foreground);
                    // Text is centred in the box; MaxTextWidth makes longer text wrap at the box
                    // width.
                    ft.TextAlignment = TextAlignment.Center;
                    ft.MaxTextWidth = r.rect.Width;

                    // BOOL型の文字色
                    if (expr.Type?.DataType?.IsBoolean() == true)
                    {
                        // All text is white so it reads on the dark TRUE and FALSE backgrounds.
                        ft.SetForegroundBrush(Brushes.White);
                    }

                    // 描画
                    ctx.DrawText(ft, r.rect.TopLeft);
                }
            }
        }

        #endregion

        // ----------------
        // イベント

        #region Events

        /// <summary>
        /// プロパティが変更された時に発生する処理
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only DataContext changes matter. Handlers come off the old row's monitors before
            // going on the new row's, so the view stops reacting to a row it no longer shows.
            if (e.Property == DataContextProperty)
            {
                if (e.OldValue is StMonitorShowLine)
                {
                    StMonitorShowLine showline = (StMonitorShowLine)e.OldValue;
                    // Same Count == 1 rule as Update, so the subscriptions match the boxes that
                    // are drawn.
                    if (showline.Count == 1)
                    {
                        foreach (StMonitorValueWindow vw in showline.Parent.Lines[showline.Start].VwList)
                        {

                            vw.Monitor.ValueInvalidated -= OnMonitorValueInvalidated;
                        }
                    }
                }
                if (e.NewValue is StMonitorShowLine)
                {
                    StMonitorShowLine showline = (StMonitorShowLine)e.NewValue;
                    if (showline.Count == 1)
                    {
                        foreach (StMonitorValueWindow vw in showline.Parent.Lines[showline.Start].VwList)
                        {

                            vw.Monitor.ValueInvalidated += OnMonitorValueInvalidated;
                        }
                    }
                }
                // Rebuilds the runs when the new DataContext is a show line.
                Update();
            }
        }

        /// <summary>
        /// モニタの値が無効化された時に発生する処理
        /// </summary>
        private void OnMonitorValueInvalidated(object sender, EventArgs e)
        {
            // Invalidation runs through the Dispatcher on the thread that owns this control,
            // whatever thread raised the event; Invoke blocks the caller until it has run.
            this.Dispatcher.Invoke(new Action(InvalidateVisual));
        }

        #endregion
    }
}
