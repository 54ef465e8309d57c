/*
 * Shows a read-only preview of ST code for a fixing scheme. If the scheme implements
 * IStFixingCode, the editor shows the fixed code and draws ModZone as a band over the modified
 * range. Otherwise it shows the code of the error's parent and hides the band. Update stores the
 * modified range in mod_start and mod_length, and UpdateModZone reads them to place the band.
 * Update runs when Scheme is replaced or raises PropertyChanged. UpdateModZone runs after a
 * delayed scroll and on every scroll. Fonts, colors and highlighting are reapplied whenever the
 * control becomes visible.
 */
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Rendering;
using Draverio.Common;
using Draverio.Common.Programs.STs;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.Themes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Draverio.Dialogs.Projects.STs
{
    /// <summary>
    /// StDemoEditor.xaml の相互作用ロジック
    /// </summary>
    public partial class StDemoEditor : UserControl
    {
        public StDemoEditor()
        {
            InitializeComponent();
            InitializeTextEditor();
        }
        public static readonly DependencyProperty SchemeProperty
            = DependencyProperty.Register(nameof(Scheme), typeof(IStFixingScheme), typeof(StDemoEditor), new PropertyMetadata(null, OnPropertyChanged_Scheme));

        public IStFixingScheme Scheme
        {
            get { return (IStFixingScheme)GetValue(SchemeProperty); }
            set { SetValue(SchemeProperty, value); }
        }
        private static void OnPropertyChanged_Scheme(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StDemoEditor)
                ((StDemoEditor)d).OnSchemeChanged(e);
        }
        protected virtual void OnSchemeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unhooking the old scheme stops its change notifications from still refreshing this
            // editor after it has been replaced.
            if (e.OldValue is System.ComponentModel.INotifyPropertyChanged)
                ((System.ComponentModel.INotifyPropertyChanged)e.OldValue).PropertyChanged -= OnSchemePropertyChanged;
            if (e.NewValue is System.ComponentModel.INotifyPropertyChanged)
                ((System.ComponentModel.INotifyPropertyChanged)e.NewValue).PropertyChanged += OnSchemePropertyChanged;

            Update();
        }
        private void OnSchemePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Update();
        }
        public static readonly DependencyProperty SyntaxHighlightingProperty
            = DependencyProperty.Register(nameof(SyntaxHighlighting), typeof(IHighlightingDefinition), typeof(StDemoEditor), new PropertyMetadata(null, OnPropertyChanged_SyntaxHighlighting));

        public IHighlightingDefinition SyntaxHighlighting
        {
            get { return (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty); }
            set { SetValue(SyntaxHighlightingProperty, value); }
        }
        private static void OnPropertyChanged_SyntaxHighlighting(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StDemoEditor)
                ((StDemoEditor)d).OnSyntaxHighlightingChanged(e);
        }
        /// <summary>
        /// No action here; derived classes can override to react to a new highlighting definition.
        /// </summary>
        protected virtual void OnSyntaxHighlightingChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// -1 means no range has been computed yet; Update fills both values from FixedCode and
        /// UpdateModZone reads them.
        /// </summary>
        private int mod_start = -1;
        private int mod_length;

        protected void InitializeTextEditor()
        {
            // The scroll viewer may not exist until the template is applied, so the Loaded handler
            // attaches again. Removing first keeps the handler attached only once even if both
            // paths find the viewer or Loaded fires repeatedly.
            if (CodeTextBox.ScrollViewer != null)
                CodeTextBox.ScrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
            CodeTextBox.Loaded += (s, e) =>
            {
                if (CodeTextBox.ScrollViewer != null)
                {
                    CodeTextBox.ScrollViewer.ScrollChanged -= ScrollViewer_ScrollChanged;
                    CodeTextBox.ScrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
                }
            };
        }
        public void ApplyFontAndColor()
        {
            FontUnit font = null;
            ColorUnit color = null;

            // The font lookup sits outside the try blocks; a failing color or highlighting lookup
            // only leaves the previous brush or definition in place.
            font = App.FS[Enum_FontUsage.FuncBlock, Enum_FontStatus.Normal];
            CodeTextBox.FontSize = font.FontSize;
            CodeTextBox.FontFamily = font.Family;
            CodeTextBox.FontStyle = font.Style;
            CodeTextBox.FontWeight = font.Weight;
            CodeTextBox.FontStretch = font.Stretch;
            CodeTextBox.Foreground = font.Foreground;

            try
            {
                color = App.RS[Enum_ColorUsage.ListViewContent, Enum_ColorStatus.Background];
                CodeTextBox.Background = color.Brush;
                color = App.RS[Enum_ColorUsage.ListViewContent, Enum_ColorStatus.Selected];
                CodeTextBox.SelectionBrush = color.Brush;
                color = App.RS[Enum_ColorUsage.Caret, Enum_ColorStatus.Normal];
                CodeTextBox.CaretBrush = color.Brush;
            }
            catch (Exception)
            {

            }
            try
            {
                // A dark theme picks the dark definition; a null current theme falls back to the
                // light one.
                var f = MUITheme.Now?.IsBackgroundDark == true ? "CodeSysST_Dark" : "CodeSysST";
                SyntaxHighlighting = HighlightingManager.Instance.GetDefinition(f);
            }
            catch (Exception)
            {

            }
        }
        public void Update()
        {
            if (Scheme is IStFixingCode)
            {
                // FixedCode returns the full corrected text and reports the changed span as a
                // start offset and length through the out parameters.
                var fixed_code = ((IStFixingCode)Scheme).FixedCode(out mod_start, out mod_length);
                CodeTextBox.Text = fixed_code;

                try
                {
                    var startpos = CodeTextBox.GetPositionFromOffset(mod_start);
                    // The end offset is the last character inside the span: mod_start 10 with
                    // mod_length 5 covers offsets 10 to 14.
                    var endpos = CodeTextBox.GetPositionFromOffset(mod_start + mod_length - 1);
                    if (startpos != null && endpos != null)
                    {
                        // Scrolling to the start and then to the end tries to bring both into
                        // view; when the span is taller than the viewport, the end position wins.
                        CodeTextBox.ScrollTo(startpos.Value.Line, startpos.Value.Column);
                        CodeTextBox.ScrollTo(endpos.Value.Line, endpos.Value.Column);
                        // 実際に、スクロールされるのは、ここから先の処理が終わった後。
                        // そのため、Dispatcher.Invokeでは、うまくいかない。
                        // → 別スレッドを利用するか、DispatcherTimerで時間差を利用する。

                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            // The 300 ms wait runs on a pool thread so the UI thread can finish
                            // scrolling and layout; UpdateModZone is then marshalled back to the
                            // UI thread.
                            System.Threading.Thread.Sleep(300);
                            Dispatcher.Invoke(UpdateModZone);
                        });
                    }
                }
                catch (Exception)
                {

                }
            }
            else
            {
                // Non-fixing schemes fall back to the error's parent code; with no scheme, error
                // or parent, the editor keeps whatever text it had.
                var core = Scheme?.Error?.Parent;
                if (core == null) return;

                CodeTextBox.Text = core.Code;
                ModZone.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        public void UpdateModZone()
        {
            try
            {
                // TextView
                var tv = CodeTextBox.TextArea?.TextView;

                // Positions are recomputed from the current text. If either comes back null,
                // reading Value throws, and the catch below hides the band.
                var startpos = CodeTextBox.GetPositionFromOffset(mod_start);
                var endpos = CodeTextBox.GetPositionFromOffset(mod_start + mod_length - 1);

                DocumentLine line_head = CodeTextBox.Document.GetLineByNumber(startpos.Value.Line);
                DocumentLine line_tail = CodeTextBox.Document.GetLineByNumber(endpos.Value.Line);

                VisualLine vl_head = tv.GetOrConstructVisualLine(line_head);
                VisualLine vl_tail = tv.GetOrConstructVisualLine(line_tail);

                // Each rectangle covers one caret width at the start of its line; their union
                // spans from the top of the first changed line to the bottom of the last.
                Rect rt_head = CalcRectangle(vl_head);
                Rect rt_tail = CalcRectangle(vl_tail);

                Rect rt_union = Rect.Union(rt_head, rt_tail);
                // Visual line positions are measured from the document start, so subtracting the
                // scroll offsets converts them to coordinates within the visible area.
                rt_union.X -= CodeTextBox.HorizontalOffset;
                rt_union.Y -= CodeTextBox.VerticalOffset;
                // The width is widened to the whole cover canvas, so the band marks full lines
                // rather than just a caret-wide strip.
                rt_union.Width = CV_Cover.ActualWidth;

                Canvas.SetLeft(ModZone, rt_union.X);
                Canvas.SetTop(ModZone, rt_union.Y);
                ModZone.Width = rt_union.Width;
                ModZone.Height = rt_union.Height;
                ModZone.Visibility = System.Windows.Visibility.Visible;
            }
            catch (Exception)
            {
                ModZone.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        private Rect CalcRectangle(VisualLine visualLine)
        {
            // Only the first wrapped text line and visual column 0 are used, so x is the left edge
            // of the line.
            var txln = visualLine.GetTextLine(0);
            double x = visualLine.GetTextLineVisualXPosition(txln, 0);
            double y1, y2;
            y1 = visualLine.GetTextLineVisualYPosition(txln, VisualYPosition.TextTop);
            y2 = visualLine.GetTextLineVisualYPosition(txln, VisualYPosition.TextBottom);

            // Height is TextBottom minus TextTop of that text line, which excludes any extra line
            // spacing.
            return new Rect(x, y1, SystemParameters.CaretWidth, y2 - y1);
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Reapplying on every transition to visible picks up font, color or theme changes made
            // while the control was hidden.
            if (e.Property == UIElement.IsVisibleProperty && IsVisible)
            {
                ApplyFontAndColor();
            }
        }
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The band is placed in viewport coordinates, so every scroll must move it to keep it
            // over the same lines.
            UpdateModZone();
        }
    }
}
